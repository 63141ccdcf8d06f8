using UnityEngine;

/// <summary>
/// Has no behaviour; the empty Unity callbacks do nothing.
/// </summary>
public class ChangeBtnName : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
