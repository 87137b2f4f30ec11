/// <summary>
/// When tweening wants to move twice from a to b, loopType is the way this is done.
/// </summary>

public enum LoopType
{
    // move a-b-a-b
    loop,

    // move a-b-b-a-a-b-b
    pingPong,
}
