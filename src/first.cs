using UnityEngine;

public partial class first : MonoBehaviour
{
    private void OnMouseDown()
    {
        // The AI moves second when the player chooses to go first.
        gamemanger.GetComponent<gamemanger>().turnAI = !isfirst;
        t.SetActive(true);
        me.SetActive(false);
    }
}
