/*
 * Sets up mList as a horizontal text flow. Start first adds a UIListItemContainer to the template
 * if it lacks one, then inserts the template, lays items out horizontally with 15f, and yields
 * once.
 */
using UnityEngine;
using System.Collections;



public class TestTextFlow : MonoBehaviour
{
    public UIScrollList mList;
    public GameObject mListItem;

    public UIScrollList mListVertical;
    public GameObject mListItemVertical;


    // Use this for initialization
    IEnumerator Start()
    {
        if (mListItem.GetComponent<UIListItemContainer>() == null)
        {
            mListItem.AddComponent<UIListItemContainer>();
        }

        mList.InsertTextFlow(mListItem);
        mList.TextItemFlowHorizontaly(15f);
        yield return null;
    }

    // Update is called once per frame
    void Update()
    {


    }
}
