/*
 * Loads each room prefab from Resources and asserts that it has a Room, a door on every side that
 * names a neighbour, and that each neighbour names it back from the opposite side.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;

/// <summary>
/// Checks every room prefab: it loads, has a Room, each neighbour names it back from the opposite
/// side, and each side with a neighbour has a door.
/// </summary>
public static class RoomIntegrityCheck
{
    public static void AssertRoomsProperlyConfigured()
    {
        foreach (RoomName name in Enum.GetValues(typeof(RoomName)))
        {
            // Nowhere only marks a missing neighbour and has no prefab to load.
            if (name == RoomName.Nowhere)
            {
                continue;
            }
            Room room = Load(name);
            Assert.IsNotNull(room, String.Format("room {0} ({1}) doesn't load with a Room", name, name.ResourceName()));
            // Execution can continue past a failed assertion, so a room that failed to load is
            // skipped here before its fields are read.
            if (room == null)
            {
                continue;
            }
            Check(name, room, room.eastRoomName, "EastDoor", other => other.westRoomName);
            Check(name, room, room.westRoomName, "WestDoor", other => other.eastRoomName);
            Check(name, room, room.northRoomName, "NorthDoor", other => other.southRoomName);
            Check(name, room, room.southRoomName, "SouthDoor", other => other.northRoomName);
        }
    }

    private static Room Load(RoomName name)
    {
        GameObject prefab = Resources.Load(name.ResourceName(), typeof(GameObject)) as GameObject;
        return prefab == null ? null : prefab.GetComponent<Room>();
    }

    private static void Check(RoomName name, Room room, RoomName neighbour, string door, Func<Room, RoomName> back)
    {
        if (neighbour == RoomName.Nowhere)
        {
            return;
        }
        Assert.IsNotNull(room.Door(door), String.Format("room {0} has a neighbour but no {1}", name, door));
        Room other = Load(neighbour);
        // If Level0Room1 names Level0Room6 as its east neighbour, then Level0Room6's westRoomName
        // must be Level0Room1. The null test keeps back from being called when the neighbour fails
        // to load.
        Assert.IsTrue(other != null && back(other) == name, String.Format("room {0} doesn't lead back to {1}", neighbour, name));
    }
}
