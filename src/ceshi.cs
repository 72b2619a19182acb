/*
 * Tap target in the help scene. A click arms it, and on the next Update it spawns x at its own
 * position. It then enables the Help object's collider and sets isdown on that object's Help2
 * component, so the next help entry shows. Finally it turns off its own collider, so it takes one
 * tap.
 */
using UnityEngine;

public partial class ceshi : MonoBehaviour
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

            Help.GetComponent<Help2>().isdown = true;
            transform.GetComponent<BoxCollider2D>().enabled = false;
        }
        else if (bedown && !is1)
        {
            Instantiate(x, transform.position, Quaternion.identity);
            bedown = false;
            Help.GetComponent<BoxCollider2D>().enabled = true;

            Help.GetComponent<Help2>().isdown = true;
            transform.GetComponent<BoxCollider2D>().enabled = false;
        }
    }
}
