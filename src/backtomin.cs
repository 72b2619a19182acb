/*
 * A click makes the yesorno object active.
 */
using UnityEngine;

public partial class backtomin : MonoBehaviour
{
    public GameObject yesorno;

    private void OnMouseDown()
    {
        yesorno.SetActive(true);
    }
}
