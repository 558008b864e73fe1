/// <summary>
/// The combo roll of the "perfect times" effect over a dancer's head; grade is the judgement it
/// shows (0 perfect … 4 miss).
/// </summary>
public class TweenRollPerfectSP : TweenRoll
{
    public int grade;
}
