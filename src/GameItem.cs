/// <summary>
/// Level data: the target to use, its award sprite, its spin animation, the hits needed to pass
/// and how many awards and enemies start on the target.
/// </summary>
public class GameItem
{
    public CircleItem circle;

    public string awardPath;

    public string animationName;

    public int levelTargetPoint;

    public int enemyCount;

    public int awardCount;

}
