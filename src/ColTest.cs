/*
 * Logs 2D collision and trigger callbacks, and when a trigger is entered it swaps the sprite of
 * the child objects that lie below the entering collider's parent.
 */
using UnityEngine;

public class ColTest : MonoBehaviour
{
    public Sprite tSpr;
    public Sprite tSpr2;

    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log("OnCollisionEnter ");
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        Debug.Log("OnCollisionStay ");
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        Debug.Log("OnCollisionExit ");
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // The other collider's parent is used, so that collider needs a parent transform.
        Vector3 tPos = other.transform.parent.position;

        foreach (Transform tBlock in transform)
        {
            // Only children strictly lower in world y than that point get tSpr, and each one needs
            // a SpriteRenderer; the other children keep their sprite.
            if (tBlock.transform.position.y < tPos.y)
            {
                SpriteRenderer tSprRenderer = tBlock.GetComponent<SpriteRenderer>();
                tSprRenderer.sprite = tSpr;
            }
        }


        Debug.Log("OnTriggerEnter2D ");
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        Debug.Log("OnTriggerStay2D ");
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if(other.gameObject.CompareTag("TTT"))
        {

        }

        Debug.Log("OnTriggerExit2D ");
    }
}
