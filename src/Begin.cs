/*
 * Three seconds after Awake, CA is hidden and QP shown.
 */
using UnityEngine;

public partial class Begin : MonoBehaviour
{
    public GameObject CA;
    public GameObject QP;

    private void Awake()
    {
        // Invoke finds Destroy by its name string.
        Invoke("Destroy", 3f);
    }

    void Destroy()
    {
        CA.SetActive(false);
        QP.SetActive(true);
    }
}
