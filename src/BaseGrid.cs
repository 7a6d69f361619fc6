/*
 * Base board slot holding one item of any type and a link to its scene handler; subclasses
 * override the enter, check, exit and click hooks, which do nothing here.
 */
using UnityEngine;

public abstract class BaseGrid
{
    public BaseGridHandler handler { get; private set; }

    protected Vector3 FixedPos;

    public object Item { get; set; }

    protected int m_index;
    public BaseGrid(int index)
    {
        m_index = index;
    }

    public virtual void SetGridHandler(BaseGridHandler handler)
    {
        // Both ends of the link are set together so handler.Grid and grid.handler point at each
        // other.
        handler.Grid = this;
        this.handler = handler;
    }

    public virtual void RemoveGridHandler(BaseGridHandler handler)
    {
        handler.Grid = null;
        this.handler = null;
    }

    public virtual void OnItemInit(object item)
    {
        Item = item;
    }

    public virtual void OnGridEnter(BaseGrid grid)
    {

    }

    public virtual void OnGridCheck()
    {

    }

    public virtual void OnItemExit()
    {

    }

    public virtual void OnGridClick()
    {

    }
}
