/*
 * Reads a one-bit-per-pixel mask from bytes and reports whether a pixel is set. The data is a
 * little-endian 32-bit width, then height, then the packed bits. The UV lookups scale into pixel
 * coordinates and clamp, so UV outside 0..1 reads the nearest edge pixel.
 */
using System.IO;
using System.Collections;
using UnityEngine;

public class BitsTexture
{
    // Constracutr

    public BitsTexture()
    {
    }

    public BitsTexture(byte[] bytes)
    {
        setup(bytes);
    }


    // Public Methods

    public void setup(byte[] bytes)
    {
        if(bytes == null)
        {
            Debug.LogError("error: byte array is null");
            return;
        }

        Stream ms = new MemoryStream(bytes);
        BinaryReader br = new BinaryReader(ms);

        width_ = br.ReadInt32();
        height_ = br.ReadInt32();

        // One bit per pixel, rounded up to whole bytes: 10x10 pixels reads 13 bytes. The pixels
        // are read row-major.
        byte[] byteArray = br.ReadBytes((width_ * height_ + 7) / 8);
        // BitArray takes the lowest bit of each byte first, so pixel (0,0) is bit 0 of the first
        // byte.
        pixels_ = new BitArray(byteArray);
    }

    public void clear()
    {
        width_ = height_ = 0;
        pixels_ = null;
    }


    // Propaties

    public bool this[int x, int y]
    {
        get 
        {
            if(!isInside(x, y))
            {
                return false;
            }
            return pixels_[y * width_ + x];
        }
    }

    public bool this[float u, float v]
    {
        get 
        {
            // Example: with width 10, u 0.55 gives x 5, and u 1.0 gives 10, which is clamped to 9.
            int x = Mathf.Clamp((int)(u * width_), 0, width_ - 1);
            int y = Mathf.Clamp((int)(v * height_), 0, height_ - 1);
            return this[x, y];
        }
    }

    public bool this[Vector2 uv]
    {
        get 
        {
            return this[uv.x, uv.y];
        }

    }


    private bool isInside(int x, int y)
    {
        if(pixels_ == null || x < 0 || y < 0 || width_ <= x || height_ <= y)
        {
            return false;
        }
        return true;
    }


    // Private Properties

    private int width_;
    private int height_;
    private BitArray pixels_;
}
