using UnityEngine;

public partial class choose : MonoBehaviour
{
    public GameObject gamemanger;
    public GameObject t;
    public int hard;

    private void OnMouseDown()
    {
        // The level must be set before remap, because remap may start the AI's move.
        gamemanger.GetComponent<gamemanger>().AIhard = hard;
        gamemanger.SetActive(true);
        // Row 9 is outside the board, so no small grid takes this mark; cell (9, 8) sends the first
        // move to small grid 2.
        GameObject.Find("gamemanger").GetComponent<gamemanger>().remap(9, 8, true);
        t.SetActive(false);
    }
}
