using TalraTia.Tech;

/// <summary>
/// The end-of-game screen that UIManager hides.
/// </summary>
public class GameComplete : View<GameComplete>
{
}
