/// <summary>
/// The game's mode, set on mc in the scene; GAME_DEFAULT is the plain game.
/// </summary>
public enum GameType
{
    GAME_DEFAULT,
    GAME_WOF,
    GAME_WOF_RL_2,
    GAME_WOF_RL_5,
    GAME_ACHIV_SKINS,
}
