/*
 * Builds a Texture2D step by step: Begin allocates it, the wrapper methods apply TextureUtil
 * operations to it, and End applies the pixels and hands the texture back. The two static
 * generators use that sequence to recolor a template. The kart version also pastes a plate image
 * and a number digit wherever the recolored result holds marker colors.
 */
using UnityEngine;

public class TextureBuilder
{

    //--------------------------------------------------------------------------------------
    Texture2D current_;

    //--------------------------------------------------------------------
    public TextureBuilder()
    {

    }

    //--------------------------------------------------------------------
    public void Begin( int width, int height )
    {
        current_ = new Texture2D( width, height );
    }

    public Texture2D End( bool updateMipmap )
    {
        Texture2D rv = current_;
        // Clearing current_ ends the builder's hold on the texture; Begin must be called again
        // before further edits.
        current_ = null;
        rv.Apply( updateMipmap );
        return rv;
    }

    public bool Colorize( Texture2D t0, Texture2D t1, Color baseColor, Color highColor )
    {
        return TextureUtil.Colorize( current_, t0, t1, baseColor, highColor );
    }

    public void Copy( int sx, int sy, Texture2D src, int l, int t, int r, int b )
    {
        TextureUtil.Copy( current_, sx, sy, src, l, t, r, b );
    }

    public void CopyWithColor( int sx, int sy, Texture2D src, Color baseColor, int l, int t, int r, int b )
    {
        TextureUtil.CopyWithColor( current_, sx, sy, src, baseColor, l, t, r, b );
    }

    //--------------------------------------------------------------------
    // 色変更
    //--------------------------------------------------------------------
    public static Texture2D GenerateCharacterTexture( Texture2D t0, Texture2D t1, Color baseColor, Color highColor )
    {
        TextureBuilder tb = new TextureBuilder();
        tb.Begin( t0.width, t0.height );
        if( !tb.Colorize( t0, t1, baseColor, highColor ) )
        {
            // On a size mismatch the unfinished texture is destroyed and null is returned.
            UnityEngine.Object.Destroy( tb.current_ );
            return null;
        }
        return tb.End(true);
    }

    //--------------------------------------------------------------------
    public static Texture2D GenerateKartTexture( Texture2D t0, Texture2D t1, Color baseColor, Color highColor, Texture2D texPlate, Texture2D texNumber, int num )
    {
        // A base color equal to a marker color would turn every plain base-colored pixel into a
        // marker, so it is only reported, not rejected.
        if( baseColor == Color.blue )
            Debug.Log( "TextureBuilder::GenerateKartTexture - Blue color is marker of plate" );
        if( baseColor == Color.cyan )
            Debug.Log( "TextureBuilder::GenerateKartTexture - Cyan color is marker of number" );

        int width = t0.width;
        int height = t0.height;
        TextureBuilder tb = new TextureBuilder();
        tb.Begin( width, height );

        // 文字列内のマーカーをさがしながら、1/2色付け、マーカーだったらそこにもってきたプレート画像をはりつけ
        Color[] destcs = tb.current_.GetPixels();
        Color[] t0cs = t0.GetPixels();
        Color[] t1cs = t1.GetPixels();
        TextureUtil.ColorizeRaw( destcs, t0cs, t1cs, baseColor, highColor );
        for( int y = 0; y < height; y++ )
        {
            for( int x = 0; x < width; x++ )
            {
                Color dc = destcs[width * y + x];
                if( dc == Color.blue ) // プレートだった
                    TextureUtil.CopyRaw( destcs, x, y, width, texPlate.GetPixels(), 0, 0, 45, 20, texPlate.width );
                else if( dc == Color.cyan )
                {
                    // Picks the digit's column in a strip of ten. With a 100-pixel-wide strip and
                    // num 3, xStart is 30, and ten columns from there are blended in base color,
                    // placed 5 left of and 8 below the marker.
                    int xStart = texNumber.width * num / 10;
                    TextureUtil.CopyWithColorRaw( destcs, x - 5, y - 8, width, texNumber.GetPixels(), baseColor, xStart, 0, 10, texNumber.height, texNumber.width );
                }
            }
        }
        tb.current_.SetPixels( destcs );

        return tb.End( true );
    }

}
