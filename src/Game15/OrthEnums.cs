namespace Game15
{
    // ball phases of OrthWorld.phyTick (the numbers PureCounter uses)
    public enum ballStatus
    {
        movingOut = 1,
        reachTransition = 2,
        inHole = 3,
        onBoard = 4,
        reachTheEnd = 5,
        beginWithoutAnyResult = 6,
        reachTopBoard = 7,
        NotProduceImgYet = 1024
    }

    // face of a Wall (PureCounter: 0 left, 1 right, 3 top wall)
    public enum actualDirection
    {
        left = 0,
        right = 1,
        up = 2,
        down = 3
    }

    // NormalGameMgr.sounds slots of the board
    public enum soundType
    {
        Pin1 = 3,
        Pin2 = 4,
        Pin3 = 5,
        LandImg = 6
    }
}
