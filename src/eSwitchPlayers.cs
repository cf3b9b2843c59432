//Values of SwitchPlayers.whichPlayerIsOn
public enum eSwitchPlayers
{
    MAIN = 1,
    SECOND = 2
}
