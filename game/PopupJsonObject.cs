/*
 * Base for loadable nodes. By default, IsDone reports finished at once.
 */
using UnityEngine;

public class PopupJsonObject : MonoBehaviour
{
    public virtual bool IsDone()
    {
        return true;
    }

    public virtual bool IsFail()
    {
        return true;
    }
}
