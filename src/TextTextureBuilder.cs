/*
 * Renders strings off-screen with a hidden camera and packs them, one after another, into a single
 * output texture, returning each string's UV rectangle. The sized constructor sets up a camera
 * that sees only layer 16, a GUIText on that layer, and a render texture that it makes the active
 * one. AddText or AddOutlineText then measures a string, reserves a cell through CalcAndUpdate,
 * renders the string and reads it back into a scratch texture. It reworks those pixels and writes
 * them into the output. End must come last: it tears down the scene objects and applies the output
 * texture.
 */
using UnityEngine;
using System;

public class TextTextureBuilder
{
    GUIStyle guiStyle_ = new GUIStyle();

    /// <summary>
    /// The text object is placed on this layer, and it is the only layer the camera culls in. Any
    /// other visible object on this layer would also appear in the captures.
    /// </summary>
    private const int BUILD_LAYER_IDX = 16;
    float width_, height_;
    /// <summary>
    /// Padding in pixels around each string. CalcSize adds it on every side, and the text object is
    /// offset by it from the top-left corner.
    /// </summary>
    private const float MARGIN = 2f;

    private GameObject objectRoot_, objectText_;
    private Camera camera_;

    private RenderTexture texRender_;
    private Texture2D texTemp_, texOutput_;
    GUIText guiText_;

    /// <summary>
    /// Packing state kept by CalcAndUpdate. curPos_ is where the next cell starts, in pixels.
    /// nextY_ is the largest y reached by any cell in the current row, which is where a new row
    /// will start.
    /// </summary>
    Vector2 curPos_;
    float nextY_;

    /// <summary>
    /// Leaves every field unset; only the sized constructor prepares the camera and textures the
    /// other methods use.
    /// </summary>
    public TextTextureBuilder()
    {

    }

    public TextTextureBuilder( int width, int height )
    {
        width_ = width;
        height_ = height;
        curPos_ = Vector2.zero;
        nextY_ = 0f;

        objectRoot_ = new GameObject();
        objectRoot_.transform.position = new Vector3( 0, 0, 0 );
        objectText_ = new GameObject();
        objectText_.transform.parent = objectRoot_.transform;
        // GUIText positions are in viewport units, so dividing MARGIN by the texture size puts the
        // text MARGIN pixels in from the top-left, matching the UpperLeft anchor.
        objectText_.transform.position = new Vector3( MARGIN / width_, 1.0f - MARGIN / height_, 0 );
        objectText_.layer = BUILD_LAYER_IDX;
        guiText_ = objectText_.AddComponent<GUIText>();
        guiText_.anchor = TextAnchor.UpperLeft;
        guiText_.pixelOffset = Vector2.zero;
        guiText_.material.color = Color.white;

        texRender_ = new RenderTexture( width, height, 0, RenderTextureFormat.ARGB32 );
        texTemp_ = new Texture2D( width, height, TextureFormat.ARGB32, false );
        texOutput_ = new Texture2D( width, height, TextureFormat.ARGB32, false );

        camera_ = objectRoot_.AddComponent<Camera>();
        camera_.targetTexture = texRender_;
        // Each Render first clears to transparent black, so pixels outside the glyphs read back
        // with alpha 0, which the alpha tests in AddText and AddOutlineText rely on.
        camera_.clearFlags = CameraClearFlags.Color;
        camera_.backgroundColor = Color.clear;
        camera_.orthographic = true;
        camera_.orthographicSize = 100f;
        camera_.aspect = 1.0f;
        camera_.cullingMask = 1 << BUILD_LAYER_IDX;
        // GUIText is drawn through a camera's GUILayer; without it the captures would hold no
        // text.
        objectRoot_.AddComponent<GUILayer>();

        // ReadPixels in AddText copies from the active render texture, so this must stay set until
        // End resets it.
        RenderTexture.active = texRender_;
    }

    public Vector2 CalcSize( string text, Font font, int fontSize, FontStyle fontStyle )
    {
        guiStyle_.font = font;
        guiStyle_.fontSize = fontSize;
        guiStyle_.fontStyle = fontStyle;
        // Example: a string measuring 40 by 12 yields 44 by 16. This leaves a 2-pixel border on
        // each side, which the outline pass in AddOutlineText grows into.
        return (guiStyle_.CalcSize( new GUIContent( text ))) + Vector2.one * MARGIN * 2f; 
    }

    public UVRect AddText( string text, Color color, Font font, int fontSize, FontStyle fontStyle )
    {
        Vector2 size = CalcSize( text, font, fontSize, fontStyle );
        Vector2 pos;
        UVRect rv = CalcAndUpdate( size, out pos );
        // A null result means the atlas has no room left; nothing is rendered or written in that
        // case.
        if( rv == null )
            return rv;

        AddText( text, font, fontSize, fontStyle );
        Color[] pixels = texTemp_.GetPixels( 0, 0, (int) size.x, (int) size.y );
        for( int i = 0; i < pixels.Length; i++ )
        {
            // Un-premultiplies each covered pixel: its color is divided by alpha and clamped to 1,
            // and the average of the captured channels becomes the new alpha. For example, a
            // captured (0.5, 0.5, 0.5, 0.5) becomes (1, 1, 1, 0.5). Pixels with alpha 0 stay
            // untouched.
            if( pixels[i].a > 0 )
            {
                float a = pixels[i].a;
                float orgColor = (pixels[i].r + pixels[i].g + pixels[i].b) / 3f;
                pixels[i].r = pixels[i].r / a;
                pixels[i].g = pixels[i].g / a;
                pixels[i].b = pixels[i].b / a;
                pixels[i].a = orgColor;
                if( pixels[i].r > 1f ) pixels[i].r = 1f;
                if( pixels[i].g > 1f ) pixels[i].g = 1f;
                if( pixels[i].b > 1f ) pixels[i].b = 1f;

            }
        }
        // Writes the cell into the output at the pixel position reserved by CalcAndUpdate; the
        // output is only uploaded later, in End.
        texOutput_.SetPixels( (int) pos.x, (int) pos.y, (int) size.x, (int) size.y, pixels );

        return rv;
    }

    public UVRect AddOutlineText( string text, Color color, Color colorOutline, Font font, int fontSize, FontStyle fontStyle )
    {
        Vector2 size = CalcSize( text, font, fontSize, fontStyle );
        Vector2 pos;
        UVRect rv = CalcAndUpdate( size, out pos );
        if( rv == null )
            return rv;

        AddText( text, font, fontSize, fontStyle );

        int width = (int) size.x;
        int height = (int) size.y;
        Color[] mask = texTemp_.GetPixels( 0, 0, width, height );
        Color[] fill = new Color[mask.Length];

        // mask を正規化
        for( int i = 0; i < mask.Length; i++ )
        {
            if( mask[i].a > 0 )
            {
                float a = mask[i].a;
                float orgColor = (mask[i].r + mask[i].g + mask[i].b) / 3f;
                mask[i] /= a;
                mask[i].a = orgColor;
                if( mask[i].r > 1f ) mask[i].r = 1f;
                if( mask[i].g > 1f ) mask[i].g = 1f;
                if( mask[i].b > 1f ) mask[i].b = 1f;

            }
        }

        // 8近傍
        int[] kernel = new int[] { 0, -width, -1, +1, +width, -width - 1, -width + 1, +width - 1, +width + 1, 0 };
        int kernelNum = kernel.Length;

        // The loops skip the outermost rows and columns so every neighbour offset in kernel stays
        // inside mask. Those edge pixels of fill keep the default transparent color.
        for( int j = 1; j < height - 1; j++ )
        {
            for( int i = 1; i < width - 1; i++ )
            {
                int index = j * width + i;
                // Covered pixels blend the text color, tinted by the normalized glyph color, into
                // the outline color by coverage, and become fully opaque. A pixel with coverage
                // 0.25 takes 75% of colorOutline.
                if( mask[index].a > 0 )
                {
                    float a = mask[index].a;
                    float ma = 1f - a;
                    fill[index].r = (mask[index].r * color.r) * a + colorOutline.r * ma;
                    fill[index].g = (mask[index].g * color.g) * a + colorOutline.g * ma;
                    fill[index].b = (mask[index].b * color.b) * a + colorOutline.b * ma;
                    fill[index].a = 1;
                }
                else
                {
                    // Uncovered pixels take the outline color, with the strongest coverage among
                    // their eight neighbours as alpha, which grows the glyphs by one pixel. The
                    // repeated 0 offset reads the pixel itself, whose alpha is already 0.
                    float maxAlpha = 0;
                    for( int k = 0; k < kernelNum; k++ )
                    {
                        if( maxAlpha < mask[index + kernel[k]].a )
                            maxAlpha = mask[index + kernel[k]].a;
                    }
                    fill[index] = colorOutline;
                    fill[index].a = maxAlpha;
                }
            }
        }

        texOutput_.SetPixels( (int) pos.x, (int) pos.y, (int) size.x, (int) size.y, fill );

        return rv;
    }

    /// <summary>
    /// UVをも返す
    /// </summary>
    /// <param name="size"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    protected UVRect CalcAndUpdate( Vector2 size, out Vector2 pos )
    {
        Vector2 s = size;
        pos = Vector2.zero;
        // Fails when the current row has too little height left, before any wrap is tried.
        if( curPos_.y + s.y > height_ ) return null;
        // When the cell overflows the row it moves to a new row at nextY_. It fails instead if
        // that row would overflow the height or the cell is wider than the whole texture. A failed
        // call leaves the cursor unchanged.
        if( curPos_.x + s.x > width_ )
        {
            // 改行
            if( nextY_ + s.y > height_ || s.x > width_ )
                return null;
            curPos_.y = nextY_;
            curPos_.x = 0f;
        }
        pos = curPos_;
        UVRect rv = new UVRect();
        // UVs are the pixel rectangle divided by the texture size, with y flipped, so t holds the
        // smaller value. Example on 256 by 256: a 50 by 20 cell at (0, 0) gives l 0, r about
        // 0.195, t about 0.922 and b 1.
        rv.l = curPos_.x / width_;
        rv.t = 1f - (curPos_.y + s.y) / height_;
        rv.r = (curPos_.x + s.x) / width_;
        rv.b = 1f - (curPos_.y + 0f) / height_;


        // 次の位置を計算
        curPos_.x += s.x;
        // nextY_ only grows within a row, so a row is as tall as its tallest cell.
        nextY_ = Mathf.Max( nextY_, s.y + curPos_.y );

        return rv;
    }

    protected Vector2 AddText( string text, Font font, int fontSize, FontStyle fontStyle )
    {
        Vector2 size =  CalcSize( text, font, fontSize, fontStyle );
        guiText_.text = text;
        guiText_.font = font;
        guiText_.fontSize = fontSize;
        guiText_.fontStyle = fontStyle;
        camera_.Render();
        // Only the size-by-size block at the corner is read, into the same corner of texTemp_,
        // which is where the callers' GetPixels look.
        texTemp_.ReadPixels( new Rect( 0, 0, size.x, size.y ), 0, 0 );

        return size;
    }

    /// <summary>
    /// Must be the last call: it destroys the camera, the text object and the scratch textures, so
    /// the builder can't be used again. Apply uploads all the SetPixels writes before the output is
    /// returned.
    /// </summary>
    public Texture End()
    {
        RenderTexture.active = null;
        camera_.targetTexture = null;
        UnityEngine.Object.DestroyImmediate( objectRoot_ );
        texRender_.Release();
        UnityEngine.Object.DestroyImmediate( texRender_ );
        UnityEngine.Object.DestroyImmediate( texTemp_ );
        texOutput_.Apply();
        return texOutput_;
    }
}
