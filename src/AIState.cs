/// <summary>
/// Three static integer codes, 0 to 2, named for AI states.
/// </summary>
public class AIState
{
    //ë╥ëtÅ¾æ╘
    public static int Idle = 0;
    //ÆHâcÅ¾æ╘
    public static int Chasing = 1;
    //æ╦æÍÅ¾æ╘
    public static int Escaping = 2;
}
