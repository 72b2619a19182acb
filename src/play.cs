/*
 * One board cell. A click arms it only while canbedown is set, and the next Update spawns the X or
 * O prefab by isx and reports (i, j) to the object named gamemanger. gamemanger sets canbedown,
 * isx and isdown, including when the AI plays this cell.
 */
using UnityEngine;

public partial class play : MonoBehaviour
{
    public int i, j;
    public bool isx, isdown, canbedown;
    public GameObject x, o, bian;

    private void OnMouseDown()
    {
        // A click on a locked cell clears isdown, so it never queues a move.
        isdown = canbedown;
    }

    private void OnMouseEnter()
    {
        // bian is shown only over cells that can take a move.
        if(canbedown)
        {
            bian.SetActive(true);
        }

    }

    private void OnMouseExit()
    {
        bian.SetActive(false);
    }

    private void Update()
    {
        if (isdown && canbedown)
        {
            if (isx)
            {
                Instantiate(x, transform.position, Quaternion.identity);
                isdown = false;
            }
            else
            {
                Instantiate(o, transform.position, Quaternion.identity);
                isdown = false;
            }
            GameObject.Find("gamemanger").GetComponent<gamemanger>().remap(i, j,isx);
        }

    }
}
