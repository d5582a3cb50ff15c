using UnityEngine;


/// <summary>
/// Level data for a target: resource paths, collider size, item offsets and chip particle colours.
/// </summary>
public class CircleItem
{

    public string circleName; //Circle name
    public PartItem part; //PartOfGame

    //Resources
    public string circlePath;

    public string imagePath;

    public string materialPath;

    public string soundFolder;

    //Collider properties
    public string colliderType;
    /// <summary>
    /// Radius for a circle collider, or width for a capsule; it also sets the ring of item
    /// positions.
    /// </summary>
    public float colliderPosX;
    public float colliderPosY;

    //for enemy position, don't use awardpositions
    public float awardPosX;
    public float awardPosY;

    //ParticleSystem SettingsPosition
    public float chipPos;

    //Colors
    public int chipColor1R;
    /// <summary>
    /// Chip colours are 0-255 components, divided by 255 when used.
    /// </summary>
    public int chipColor1G;
    public int chipColor1B;

    public int chipColor2R;
    public int chipColor2G;
    public int chipColor2B;

}
