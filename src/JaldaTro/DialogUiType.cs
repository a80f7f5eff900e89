/// <summary>
/// Which dialog window a Fungus Say command writes in. Global, because JaldaTro, Sydetec and Fungus
/// all name it.
/// </summary>
public enum DialogUiType
{
    Say,
    Think,
    Slideshow
}
