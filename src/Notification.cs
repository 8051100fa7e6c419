/*
 * Unity component that keeps a static reference to the most recently woken instance. On Awake it
 * fills a table of reminder texts keyed by faction and by how long the player has been away.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Notification : MonoBehaviour {

    private static Notification s_instance = null;

    public enum NotifyId
    {
        NI_INACTIVITY,
    };

    private enum NotifyMsg
    {
        NM_INACTIVE_DOGS,
        NM_INACTIVE_CATS,
        NM_LONG_INACTIVE_CATS,
        NM_LONG_INACTIVE_DOGS,
        NM_SHORT_INACTIVE_DOGS,
        NM_SHORT_INACTIVE_CATS,
    };

    private Dictionary<NotifyMsg, string> m_messages;

    /// <summary>
    /// Returns null until Awake has run on some instance; a later instance's Awake replaces the
    /// reference.
    /// </summary>
    public static Notification S_Instance()
    {
        return s_instance;
    }

	// Use this for initialization
	public void Awake() {
        s_instance = this;

        // The table is rebuilt on every Awake. Each key pairs one of two factions with a plain,
        // long or short absence.
        m_messages = new Dictionary<NotifyMsg, string>();
        m_messages[NotifyMsg.NM_INACTIVE_DOGS] = "Your Samurai Dogs need you. The Ninja Cats are in place for a new battle and need a pounding. Come back now!";
        m_messages[NotifyMsg.NM_INACTIVE_CATS] = "Your Ninja Cats need you. The Samurai Dogs are in place for a new battle and need a pounding. Come back now!";

        m_messages[NotifyMsg.NM_LONG_INACTIVE_CATS] = "Your Ninja Cats Need a new victory. Come back now!";
        m_messages[NotifyMsg.NM_LONG_INACTIVE_DOGS] = "Your Samurai Dogs Need a new victory. Come back now!";

        m_messages[NotifyMsg.NM_SHORT_INACTIVE_CATS] = "There are multiple ways to defeat the Samurai Dogs.";
        m_messages[NotifyMsg.NM_SHORT_INACTIVE_DOGS] = "There are multiple ways to defeat the Ninja Cats.";

	}

    public void SetLastPlayed(DateTime now, Player.Factions faction)
    {
    }

    public void AddNotification(string msg, DateTime dateTime, NotifyId notifyId)
    {
    }

    // Update is called once per frame
	public void Update () {
	
	}
}
