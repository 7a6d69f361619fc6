using System.Collections.Generic;
using UnityEngine;

public class SfffffRoleTrigger : MonoBehaviour
{
    public enum TriggerType
    {
        body,
        sight,
    }
    public MsgHandler DelMessage;
    public TriggerType triggerType;
    public Role role;

    public List<TestU> ttt;
    /// <summary>
    /// Both colliders need this component; the args passed are {own type, other type}.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("触发器有效:"+this.name+"谁触发了我："+ other.name);
        SfffffRoleTrigger rt = other.GetComponent<SfffffRoleTrigger>();
        if (rt == null)
        {
            return;
        }
        DelMessage?.Invoke(new object[] { this.triggerType, rt.triggerType });
    }

    private void Start()
    {
        TestU a = new TestU(1, this);
        TestU b = new TestU(2, this);
        TestU c = new TestU(3, this);
        ttt = new List<TestU>() { a, b, c };
    }
    private void Update()
    {
        foreach(TestU a in ttt.ToArray())
        {
            a.Update();
        }
    }
}

public class TestU
{
    public int Count;
    public SfffffRoleTrigger RoleTrigger;
    public TestU(int count, SfffffRoleTrigger roleTrigger)
    {
        Count = count;
        RoleTrigger = roleTrigger;
    }
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            if(Count == 1)
            {
                // Removes itself from ttt; Update walks a copy of that list.
                RoleTrigger.ttt.Remove(this);
                Debug.Log("删除成功");
            }
        }
    }
}
