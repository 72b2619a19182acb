/*
 * isyes gives the button its role: true loads scene 0, false hides tuichu again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class ysorno : MonoBehaviour
{
    public bool isyes;
    public GameObject tuichu;

    private void OnMouseDown()
    {
        
        
        if (isyes == true)
        {
            SceneManager.LoadScene(0);
        }
        else
        {
            tuichu.SetActive(false);
        }
    }
}
