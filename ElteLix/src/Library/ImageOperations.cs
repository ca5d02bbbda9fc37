using System.Drawing;
using System.Drawing.Imaging;

namespace ElteLix.Library
{
  /// <summary>
  /// ImageOperations provides static methods for resizing images etc.
  /// </summary>
  public sealed class ImageOperations
  {
    // Only static methods so prevent .Net from making
    // default accessible constructor
    private ImageOperations()
    {
      
    }
    
    /// <summary>
    /// Resizes the bitmap.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    public static Bitmap ResizeBitmap(Image source, int width, int height) 
    {
      Bitmap target=new Bitmap(width, height);
      using(Graphics targetGraphics=Graphics.FromImage(target)) 
      {
        targetGraphics.DrawImage(source, 0, 0, width, height);
      }
      return target;
    }

    /// <summary>
    /// Resizes the bitmap.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="ratio">The ratio.</param>
    public static Bitmap ResizeBitmap(Image source, float ratio) 
    {
      int width=(int)(source.Width * ratio); 
      int height=(int)(source.Height * ratio);
      return ResizeBitmap(source, width, height);  
    }
    
    /// <summary>
    /// Resizes the bitmap.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="widthRatio">The width ratio.</param>
    /// <param name="heightRatio">The height ratio.</param>
    public static Bitmap ResizeBitmap(Image source, float widthRatio, float heightRatio) 
    {
      int width=(int)(source.Width * widthRatio); 
      int height=(int)(source.Height * heightRatio);
      return ResizeBitmap(source, width, height);
    }
 }
}
