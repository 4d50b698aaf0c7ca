// Replaces NGUI's UISlicedSprite: a sprite stretched by its scale (nothing more is needed here).
public class UISlicedSprite : UISprite
{
}
