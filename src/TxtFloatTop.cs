using UnityEngine;

public class TxtFloatTop : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        // The text is drawn one sorting order above its own sprite, so it renders over that
        // background.
        int BGSortingOrder = gameObject.GetComponent<SpriteRenderer>().sortingOrder;
        gameObject.GetComponentInChildren<TMPro.TextMeshPro>().sortingOrder = BGSortingOrder + 1;
    }
}
