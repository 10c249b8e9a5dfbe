/*
 * Lists graph series and image formats; GetGraphFileName turns these into file names and
 * extensions.
 */
namespace AlteNex.PrineviaGlobal
{
    public enum GraphDataType
    {
        UnprocessedData, 
        AveragedData, 
        StandardDeviation
    }

    public enum ImageOutputType
    {
        Bitmap, 
        Gif, 
        Jpeg, 
        Png
    }
}
