/*
 * Tap target in the help scene. Tapping the is1 object spawns x, then enables Help's collider and
 * sets its isdown so the next entry shows. Tapping any other object loads scene 4.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class play1 : MonoBehaviour
{
    bool bedown;
    public bool is1;
    public GameObject x;
    public GameObject Help;

    private void OnMouseDown()
    {
        bedown = true;
    }

    private void OnMouseEnter()
    {
    }

    private void OnMouseExit()
    {
    }

    private void Update()
    {
        if (bedown && is1)
        {
            Instantiate(x, transform.position, Quaternion.identity);
            bedown = false;
            Help.GetComponent<BoxCollider2D>().enabled = true;

            Help.GetComponent<Help>().isdown = true;
        }
        else if (bedown && !is1)
        {
            SceneManager.LoadScene(4);
        }
    }
}
