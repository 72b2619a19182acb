using UnityEngine;
using UnityEngine.SceneManagement;

public partial class ysorno : MonoBehaviour
{
    private void OnMouseDown()
    {
        
        
        // Yes returns to the menu; no only hides the dialog.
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
