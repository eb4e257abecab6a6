/*
 * Pixel operations shared by the texture builders: recoloring a template, copying rectangles, and
 * stamping a source's alpha in a flat color. The Texture2D versions read pixels with GetPixels,
 * work on the arrays and write them back with SetPixels, leaving Apply to the caller. The Raw
 * versions work directly on row-major Color arrays, where a pitch gives the row width.
 */
using UnityEngine;
using System;

public static class TextureUtil
{
    //--------------------------------------------------------------------
    // 色変更
    /// t0がグレースケールテクスチャ、t1がt0のα
    /// final.rgb=base.rgb*(1-t1.a)+high.rgb*(t0.rgb*t1.a);
    /// final.a=1;
    //--------------------------------------------------------------------
    public static bool Colorize( Texture2D target, Texture2D t0, Texture2D t1, Color baseColor, Color highColor )
    {
        // Returns false without touching target unless target, t0 and t1 all have the same size.
        if( target.width != t0.width || target.height != t0.height )
            return false;
        if( t0.width != t1.width || t0.height != t1.height )
            return false;
        Color[] destcs = target.GetPixels();
        Color[] t0cs = t0.GetPixels();
        Color[] t1cs = t1.GetPixels();
        if( !ColorizeRaw( destcs, t0cs, t1cs, baseColor, highColor ) )
            return false;
        target.SetPixels( destcs );
        return true;
    }

    //--------------------------------------------------------------------
    // 単純複写
    //--------------------------------------------------------------------
    public static void Copy( Texture2D target, int sx, int sy, Texture2D src, int l, int t, int r, int b )
    {
        // The rectangle spans columns l to r and rows t to b, with r and b exclusive, so t must be
        // below b. For example, l 10, r 30, t 0 and b 16 copy a 20 by 16 block to (sx, sy).
        Color[] srccs = src.GetPixels( l, t, r - l, b - t );
        target.SetPixels( sx, sy, r - l, b - t, srccs );
    }

    //--------------------------------------------------------------------
    // 単純複写
    //--------------------------------------------------------------------
    public static void CopyWithColor( Texture2D target, int sx, int sy, Texture2D src, Color baseColor, int l, int t, int r, int b )
    {
        Color[] destcs = target.GetPixels( sx, sy, r - l, b - t );
        Color[] srccs = src.GetPixels( l, t, r - l, b - t );

        // Only the source alpha is used: each pixel moves toward baseColor by that alpha and
        // becomes opaque, so alpha 0.25 keeps 75% of the target color.
        for( int i = 0; i < destcs.Length; i++ )
        {
            float sa = 1 - srccs[i].a;
            destcs[i].r = destcs[i].r * sa + baseColor.r * srccs[i].a;
            destcs[i].g = destcs[i].g * sa + baseColor.g * srccs[i].a;
            destcs[i].b = destcs[i].b * sa + baseColor.b * srccs[i].a;
            destcs[i].a = 1;
        }

        target.SetPixels( sx, sy, r - l, b - t, destcs );
    }

    //--------------------------------------------------------------------
    // 色変更
    /// t0がグレースケールテクスチャ、t1がt0のα
    /// final.rgb=base.rgb*(1-t1.a)+high.rgb*(t0.rgb*t1.a);
    /// final.a=1;
    //--------------------------------------------------------------------
    public static bool ColorizeRaw( Color[] destcs, Color[] t0cs, Color[] t1cs, Color baseColor, Color highColor )
    {
        if( destcs.Length != t0cs.Length )
            return false;
        if( t1cs.Length != t0cs.Length )
            return false;

        float br = baseColor.r;
        float bg = baseColor.g;
        float bb = baseColor.b;
        float hr = highColor.r;
        float hg = highColor.g;
        float hb = highColor.b;

        for( int i = 0; i < destcs.Length; i++ )
        {
            float sa = t0cs[i].a;
            float sr = t0cs[i].r;
            float sg = t0cs[i].g;
            float sb = t0cs[i].b;

            float ma = t1cs[i].a;

            float mr = t1cs[i].r;
            float mg = t1cs[i].g;
            float mb = t1cs[i].b;

            // 完全マーカー
            if( mr == 1 && mg == 0 && mb == 1 )
            {
                destcs[i] = Color.clear;
            }
            else
            {
                float r, g, b;
                // Bright t0 pixels blend from base toward highColor by t0's alpha, and darker ones
                // blend from base toward their own color. Example: base (1, 0, 0), high white and
                // t0 (0.8, 0.8, 0.8) with alpha 0.5 give (1, 0.5, 0.5).
                if( sr > 0.5f || sg > 0.5f || sb > 0.5f )
                {
                    r = br * (1 - sa) + hr * sa;
                    g = bg * (1 - sa) + hg * sa;
                    b = bb * (1 - sa) + hb * sa;
                }
                else
                {
                    r = br * (1 - sa) + sr * sa;
                    g = bg * (1 - sa) + sg * sa;
                    b = bb * (1 - sa) + sb * sa;
                }
                // t1's color is then laid over by t1's alpha, and the result is made opaque.
                destcs[i].r = r * (1 - ma) + mr * ma;
                destcs[i].g = g * (1 - ma) + mg * ma;
                destcs[i].b = b * (1 - ma) + mb * ma;

                destcs[i].a = 1;
            }
        }
        return true;
    }

    //--------------------------------------------------------------------
    // 単純複写
    //--------------------------------------------------------------------
    public static void CopyRaw( Color[] destcs, int sx, int sy, int destPitch, Color[] srcs, int l, int t, int w, int h, int srcPitch )
    {
        // Rows are not clipped: a row running past destPitch continues into the next row of
        // destcs, and one past an array's end makes Array.Copy throw.
        for( int y = 0; y < h; y++ )
        {
            int di = ((sy + y) * destPitch + sx);
            int si = ((t + y) * srcPitch + l);
            System.Array.Copy( srcs, si, destcs, di, w );
        }
    }

    //--------------------------------------------------------------------
    // 単純複写
    //--------------------------------------------------------------------
    public static void CopyWithColorRaw( Color[] destcs, int sx, int sy, int destPitch, Color[] srcs, Color baseColor, int l, int t, int w, int h, int srcPitch )
    {
        // Same row walk as CopyRaw, but it blends baseColor in by each source pixel's alpha, as
        // CopyWithColor does.
        for( int y = 0; y < h; y++ )
        {
            int di = ((sy + y) * destPitch + sx);
            int si = ((t + y) * srcPitch + l);
            for( int x = 0; x < w; x++ )
            {
                float sa = 1 - srcs[si].a;
                destcs[di].r = destcs[di].r * sa + baseColor.r * srcs[si].a;
                destcs[di].g = destcs[di].g * sa + baseColor.g * srcs[si].a;
                destcs[di].b = destcs[di].b * sa + baseColor.b * srcs[si].a;
                destcs[di].a = 1;
                ++di;
                ++si;
            }
        }
    }

}
