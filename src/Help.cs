/*
 * Steps through helplist one entry at a time. Because isdown starts true, the first frame shows
 * entry 0. Each later step starts from a click here or from another script setting isdown; it
 * hides the previous entry and shows the next one. Steps 2 and 5 turn off this object's collider.
 * Step 5 also shows o and enables Help2's collider.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class Help : MonoBehaviour
{
    int order;
    public GameObject[] helplist;
    public GameObject o;
    public GameObject Help2;
    public bool isdown = true;

    // Update is called once per frame
    void Update()
    {
        this.Begin();
    }

    private void OnMouseDown()
    {
        isdown = true;
    }


    void Begin()
    {
        if (isdown)
        {
            if (order > 0)
            {
                helplist[order - 1].SetActive(false);
            }
            helplist[order].SetActive(true);
            isdown = false;

            if (order == 2)
            {
                transform.GetComponent<BoxCollider2D>().enabled = false;
            }
            else if (order == 5)
            {
                transform.GetComponent<BoxCollider2D>().enabled = false;
                o.SetActive(true);
                Help2.GetComponent<BoxCollider2D>().enabled = true;
            }
            order++;
        }
    }
}
