/*
 * A click stores !isfirst in turnAI, which gamemanger.remap reads, then shows t and hides me.
 */
using UnityEngine;

public partial class first : MonoBehaviour
{
    public GameObject gamemanger;
    public GameObject t;
    public GameObject me;
    public bool isfirst;

    private void OnMouseDown()
    {
        gamemanger.GetComponent<gamemanger>().turnAI = !isfirst;
        t.SetActive(true);
        me.SetActive(false);
    }
}
