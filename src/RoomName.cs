using System;
using UnityEngine;

/// <summary>
/// Names are LevelXRoomY: GetCurrentLevel reads X, ResourceName and LevelStart rely on the form.
/// Nowhere, value 0, is the default and marks a missing neighbour.
/// </summary>
public enum RoomName
{
    Nowhere,
    Level0Room1,
    Level0Room6,
    Level1Room1,
    Level2Room1,
    Level3Room1,
    Level5Room1,
    Level9Room1
}

public static class RoomNameExtensions
{
    /// <summary>
    /// The Resources path of the room's prefab, e.g. Level0Room6 gives "Level0/Room 6".
    /// </summary>
    public static string ResourceName(this RoomName room)
    {
        string name = room.ToString();
        int i = name.IndexOf("Room");
        return name.Substring(0, i) + "/Room " + name.Substring(i + 4);
    }

    /// <summary>
    /// Room 1 of the room's level.
    /// </summary>
    public static RoomName LevelStart(this RoomName room)
    {
        string name = room.ToString();
        return (RoomName)Enum.Parse(typeof(RoomName), name.Substring(0, name.IndexOf("Room")) + "Room1");
    }
}
