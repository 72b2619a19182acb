/*
 * Steps through helplist in the same way as Help, showing entry 0 on the first frame. After steps
 * 1 and 3 its own collider is off, so only another script setting isdown moves it on. Step 3 also
 * enables the collider of what, and step 5 loads scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class Help2 : MonoBehaviour
{
    int order;
    public GameObject[] helplist;
    public GameObject what;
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
            if(order == 1)
            {
                transform.GetComponent<BoxCollider2D>().enabled = false;
            }
            else if (order == 3)
            {
                transform.GetComponent<BoxCollider2D>().enabled = false;
                what.GetComponent<BoxCollider2D>().enabled = true;
            }
            else if (order == 5)
            {
                SceneManager.LoadScene(0);
            }
            order++;
        }     
    }
}
