/*
 * Loads and switches rooms: each RoomName's prefab is loaded from Resources and instantiated on
 * first use, then cached and reactivated. Doors and direct calls both go through StartTransition,
 * which begins at most one Transition at a time; Update calls Continue each frame until it returns
 * false. Paused drives both the current room and the global time scale.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

public class LevelManager : MonoBehaviour
{
    public Sprite unlockedDoorSprite;

    private GameObject currentRoom;
    private RoomName currentRoomName;
    private Transition currentTransition;
    private GameObject transitionObject;

    public RoomName roomToLoadFirst = RoomName.Level0Room1;
    public TransitionStyle TransitionStyle = TransitionStyle.BindingSwipe;
    [Range(0.1f, 5.0f)]
    public float TransitionDuration = 0.25f;

    private Dictionary<RoomName, GameObject> rooms = new Dictionary<RoomName, GameObject>();

    private bool _paused = false;
    /// <summary>
    /// Setting it pauses the current room and also sets Time.timeScale, which stops every
    /// time-scaled system, not just that room; other cached rooms are not told.
    /// </summary>
    public bool Paused {
        get {
            return _paused;
        }
        set {
            if (currentRoom != null) {
                Room room = currentRoom.GetComponent<Room>();
                room.Paused = value;
            }
            _paused = value;
            Time.timeScale = (value) ? 0 : 1;
        }
    }

    private void Awake()
    {
        transitionObject = Instantiate(Resources.Load("TransitionObject")) as GameObject;
        Assert.IsNotNull(transitionObject, "couldn't instantiate TransitionObject");
        if (Application.isEditor) {
            RoomIntegrityCheck.AssertRoomsProperlyConfigured();
        }
        // The first room goes through the same path as doors, with style None and zero duration.
        ImmediatelyLoadRoom(roomToLoadFirst, null);
    }

    private void Update()
    {
        if (currentTransition != null) {
            if (!currentTransition.Continue()) {
                currentTransition = null;
            }
        }
    }

    public void EnterDoor(string doorTag)
    {
        Assert.IsNotNull(currentRoom, "LevelManager has no current room");
        Room room = currentRoom.GetComponent<Room>();
        // A tag containing Locked is opened with the player's key: the door gets the unlocked
        // sprite and its tag loses Locked, so the switch below sees a plain direction and the next
        // entry skips this branch; without a key the janitor line shows and no transition starts.
        if(doorTag.Contains("Locked"))
        {
          if(GameManager.Instance.Player.hasKey)
          {
            var door = GameObject.FindWithTag(doorTag);
            door.GetComponent<SpriteRenderer> ().sprite = unlockedDoorSprite;
            door.transform.localScale = new Vector3(2,2,1);
            doorTag = doorTag.Replace("Locked","");
            door.tag = doorTag;

            GameManager.Instance.soundManager.AttachSound(door, SoundEnum.DoorUnlock, false, 1f, 1f);
            GameManager.Instance.Player.RemoveKey();
          }
          else {
            GameManager.Instance.dialogueManager.Display(DialogueSpeaker.Janitor,"It seems this door needs a key.", 5, false);
            return;
          }
        }
        // Each exit leads to the room named on that side and enters through the opposite door, so
        // leaving by EastDoor arrives at the next room's WestDoor; any other tag throws.
        switch (doorTag) {
            case "EastDoor": TransitionToRoom(room.eastRoomName, "WestDoor"); break;
            case "WestDoor": TransitionToRoom(room.westRoomName, "EastDoor"); break;
            case "NorthDoor": TransitionToRoom(room.northRoomName, "SouthDoor"); break;
            case "SouthDoor": TransitionToRoom(room.southRoomName, "NorthDoor"); break;
            default: throw new Exception(String.Format("bad room tag: {0}", doorTag));
        }
    }

    public void TransitionToRoom(RoomName room, string entryDoor)
    {
        StartTransition(TransitionStyle, TransitionDuration, room, entryDoor);
    }

    public void ImmediatelyLoadRoom(RoomName room, string entryDoor = null)
    {
        StartTransition(TransitionStyle.None, 0.0f, room, entryDoor);
    }

    protected void StartTransition(TransitionStyle style, float duration, RoomName room, string entryDoor)
    {
        // Requests made while a transition runs are dropped, not queued.
        if (currentTransition == null) {
            GameObject previousRoom = currentRoom;
            currentRoom = LoadRoom(room);
            currentRoomName = room;
            // previousRoom is null on the very first load; handling the old room is left to the
            // Transition returned here.
            currentTransition = style.Instantiate(duration, previousRoom, currentRoom, entryDoor, transitionObject);
        }
    }

    protected GameObject LoadRoom(RoomName roomName)
    {
        // Only the first visit instantiates; later visits reuse the cached instance, so a room
        // keeps its state between visits until Reset.
        if (!rooms.ContainsKey(roomName)) {
            string roomResourceName = roomName.ResourceName();
            GameObject roomPrefab = (Resources.Load(roomResourceName, typeof(GameObject)) as GameObject);
            Assert.IsNotNull(roomPrefab, String.Format("unable to load room: {0} ({1})", roomName, roomResourceName));
            rooms[roomName] = Instantiate(roomPrefab);
            Assert.IsNotNull(rooms[roomName], String.Format("unable to instantiate room: {0} ({1})", roomName, roomResourceName));
        }

        GameObject room = rooms[roomName];
        room.SetActive(true);
        return room;
    }

    public void Reset()
    {
        // Every cached room gets OnExit before being destroyed, not only the current one; clearing
        // the cache makes later loads build fresh instances.
        foreach (GameObject room in rooms.Values) {
            Room r = room.GetComponent<Room>();
            r.OnExit();
            Destroy(room);
        }
        rooms.Clear();
    }

    public void ReloadCurrentLevel()
    {
        RoomName start = currentRoomName.LevelStart();
        Reset();
        ImmediatelyLoadRoom(start, null);
    }

    public void GameOver()
	{
	}

    public string GetCurrentLevel()
    {
        Assert.IsFalse(currentRoomName == RoomName.Nowhere, "can't get level num for nowhere!");
        // Takes the sixth character of the enum name, so Level0Room1 gives "0"; this holds only
        // for names shaped like that, with a one-digit level.
        return currentRoomName.ToString().Substring(5, 1);
    }

    public void PauseGame()
    {
        Paused = true;
    }

    public void UnpauseGame()
    {
        Paused = false;
    }

    public bool IsPaused()
    {
        return Paused;
    }
}
