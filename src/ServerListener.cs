/*
 * Stores a level code and a device ID delivered through two callbacks, and raises a flag once both
 * have arrived. A static accessor returns the instance last assigned in Awake.
 */
using UnityEngine;

public class ServerListener : MonoBehaviour {
	private string m_levelCode;
	private string m_deviceKey;
    private bool m_bReceivedData;

    private static ServerListener S_instance = null;

    public static ServerListener Instance()
    {
        return S_instance;
    }

    public string GetLevelCode ()
	{
		return m_levelCode;
	}
	public string GetDeviceId ()
	{
		return m_deviceKey;
	}
    public bool ReceivedData()
    {
        return m_bReceivedData;
    }

    public void Awake()
    {
        S_instance = this;
    }

    public void OnReceiveLevelCode(string code) {

		m_levelCode = code;
		Utilities.Log("OnReceiveLevelCode - m_levelCode: " + m_levelCode);

		// The flag is set only by whichever callback arrives second while the other value is
		// non-empty. Nothing here clears it.
		if (!string.IsNullOrEmpty(m_deviceKey))
        {
            m_bReceivedData = true;
        }
	}

	public void OnReceiveDeviceID(string deviceId) {

		m_deviceKey = deviceId;
		Utilities.Log("OnReceiveLevelCode - m_deviceKey: " + m_deviceKey);

		if (!string.IsNullOrEmpty(m_levelCode))
        {
            m_bReceivedData = true;
        }
	}
}
