/// <summary>
/// Plain data holder for one themed part: its name, several colour strings and paths to its
/// background, ribbon and final images.
/// </summary>
public class PartItem
{
    public string partName;

    public string headerBackgroundColor;
    public string buttonColor1;
    public string buttonColor2;

    public string fontColor;

    public string backgroundImagePath;

    public string ribbonImagePath;

    public string scoreColor;

    public string finalImageFolderPath;

    public string knifeColor;

    public PartItem()
    {

    }

}
