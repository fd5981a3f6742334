/*
 * Base class for places players can be sent to: each instance keeps its own random generator and
 * location type, and UpdateLocation runs the subclass's InternalUpdate before its ResolveHazards,
 * so hazards see that pass's results. AddActivityReportToPlayers appends text only to players
 * whose current location matches this type.
 */
using System;
using UnityEngine;

public class iLocation
{
    protected System.Random m_RandomGenerator;
    protected eLocationType m_LocationType;

    private iLocation() { }

    public iLocation(eLocationType location)
    {
        m_RandomGenerator = new System.Random();
        m_LocationType = location;
    }

    public eLocationType GetLocationType()
    {
        return m_LocationType;
    }

    public void UpdateLocation(eTimeOfDay time)
    {
        //location effects
        InternalUpdate(time);

        //hazards related to location
        ResolveHazards(time);
    }

    protected virtual void InternalUpdate(eTimeOfDay time)
    {
    }

    protected virtual void ResolveHazards(eTimeOfDay time)
    {
    }

    public virtual void ResetLocation()
    {
    }

    public void AddActivityReportToPlayers(string text)
    {
        GameController GC = GameController.Get();

        for (int i = 0; i < GC.m_PlayersList.Count; i++)
        {
            Player PL = GC.m_PlayersList[i];

            if (PL.GetLocation() != m_LocationType)
                continue;

            PL.m_ActivityReport += text;
        }
    }
}
