/*
 * Test component for trigger contacts. When another collider that carries this component enters,
 * it logs the contact and passes both trigger types to DelMessage as {own, other}. On Start it
 * builds three TestU objects and ticks them every frame; pressing M makes the one with Count 1
 * remove itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestRoleTrigger : MonoBehaviour
{
    public enum TriggerType
    {
        body,
        sight,
    }
    public MsgHandler DelMessage;
    public TriggerType triggerType;
    public Role role;

    public List<TestU> tests;
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("触发器有效:"+this.name+"谁触发了我："+ other.name);
        // Colliders without this component are logged and then ignored.
        TestRoleTrigger otherTrigger = other.GetComponent<TestRoleTrigger>();
        if (otherTrigger == null)
        {
            return;
        }
        DelMessage?.Invoke(new object[] { this.triggerType, otherTrigger.triggerType });
    }

    private void Start()
    {
        // Start fills tests, so Update can only tick them after Start has run.
        tests = new List<TestU>() { new TestU(1, this), new TestU(2, this), new TestU(3, this) };
    }
    private void Update()
    {
        foreach(TestU test in tests.ToArray())
        {
            test.Update();
        }
    }
}

public class TestU
{
    public int Count;
    public TestRoleTrigger RoleTrigger;
    public TestU(int count, TestRoleTrigger roleTrigger)
    {
        Count = count;
        RoleTrigger = roleTrigger;
    }
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            // After the first removal no entry with Count 1 is left, so later M presses have no
            // effect.
            if(Count == 1)
            {
                // Removes itself from tests; Update walks a copy of that list.
                RoleTrigger.tests.Remove(this);
                Debug.Log("删除成功");
            }
        }
    }
}
