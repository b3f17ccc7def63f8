/*
 * Sends an ad show request to SDKManager, with type 2 and the configured m_ADIndex, from whichever
 * lifecycle event m_type selects: Awake, OnEnable, Start, OnDisable, OnDestroy, or repeatedly from
 * Update.
 */
using UnityEngine;
public class LifeShowAD : MonoBehaviour{
        [SerializeField]
        public LifeType m_type ;
        [SerializeField]
        public float m_ADTime;
        [SerializeField]
        public int m_ADIndex;
        private float  CountTime;
    private void Awake()
    {
        // CountTime starts full in Awake, so UPDATE mode waits one whole interval before its first
        // request.
        CountTime = m_ADTime;
        if (m_type == LifeType.AWAKE)
        {
            SDKManager.GetInstance().AdShowRequest_Unity(2, m_ADIndex, "");
        }
    }
    private void OnEnable()
    {
        if (m_type == LifeType.ONENABLE)
        {
            SDKManager.GetInstance().AdShowRequest_Unity(2, m_ADIndex, "");
        }
    }
    // Use this for initialization
    void Start () {
        if (m_type == LifeType.START)
        {
                SDKManager.GetInstance().AdShowRequest_Unity(2, m_ADIndex, "");
        }
		
	}
	
	// Update is called once per frame
	void Update () {
        if (m_type != LifeType.UPDATE)
        {
            return;
        }
        // Counts down in scaled time. With m_ADTime at 30, a request goes out about every 30
        // seconds, and the timer refills to the full interval instead of carrying over any
        // overshoot.
        CountTime -= Time.deltaTime;
        if (CountTime <= 0)
        {
            SDKManager.GetInstance().AdShowRequest_Unity(2, m_ADIndex, "");
            CountTime = m_ADTime;
        }
    }
    private void OnDisable()
    {
        if (m_type == LifeType.ONDISABLE)
        {
            SDKManager.GetInstance().AdShowRequest_Unity(2, m_ADIndex, "");
        }
    }
    private void OnDestroy()
    {
        if (m_type == LifeType.ONDESTROY)
        {
            SDKManager.GetInstance().AdShowRequest_Unity(2, m_ADIndex, "");
        }
    }
}
