/*
 * Shows a tip text and destroys its own object after about one second.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipMessageUI : MonoBehaviour
{
    public Text msgTxt;

    float m_lifeTime = 1;

    void Update()
    {
        if (m_lifeTime > 0)
        {
            m_lifeTime -= Time.deltaTime;
            if (m_lifeTime <= 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
