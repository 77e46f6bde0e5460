/// <summary>
/// The events that the game's parts send one another through Messenger.
/// </summary>
public enum GameEventTags
{
    ONCOMPLETEDQUEST,
    ONCHECKPOINTCHANGED,
    ONUPDATESCORE
}
