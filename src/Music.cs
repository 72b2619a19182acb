/*
 * Each click toggles this object's AudioSource between stopped and playing, and fa is shown only
 * while stopped; isplaying starts true, so the first click stops it.
 */
using UnityEngine;

public partial class Music : MonoBehaviour
{
    public GameObject fa;
    bool isplaying = true;

    private void OnMouseDown()
    {
        if(isplaying)
        {
            GetComponent<AudioSource>().Stop();
            isplaying = false;
            fa.SetActive(true);
        }
        else
        {
            GetComponent<AudioSource>().Play();
            isplaying = true;
            fa.SetActive(false);
        }
    }
}
