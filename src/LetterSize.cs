using UnityEngine;
/// <summary>
/// Contain word size dataset
/// </summary>
public static class LetterSize
{

    #region data
    /// <summary>
    /// Properties wich contain Array of data
    /// </summary>
    public static float[] Size
    {
        get
        {
            return _size;
        }
    }

    #endregion data

    /// <summary>
    /// Contain Info about how long of word
    /// </summary>
    static float[] _size = new float[]
    { 
        140f, 98f, 100f, 81f, 130f, 96f, 94f, 148f,
        94f, 120f, 120f, 120f, 138f, 140f, 110f, 140f,
        108f, 98f, 100f, 100f, 120f, 144f, 120f, 120f,
        106f, 140f, 140f, 120f, 140f, 100f, 108f, 143f, 104f
    };
    /// <summary>
    /// Get size by index
    /// </summary>
    /// <param name="index">index</param>
    /// <returns>size</returns>
    public static float GetSize(int index)
    {
        // Valid indices are 0 to 32, one per letter; any other index gives the widest value, 148.
        if (index >= 0 & index <= 32)
            return _size[index];
        return 148f;
    }
    /// <summary>
    /// Get size by name
    /// </summary>
    /// <param name="name">symbol</param>
    public static float GetSize(char name)
    {
        // Only lowercase letters are found; uppercase or other characters give 148.
        int i = "абвгдеёжзийклмнопрстуфхцчшщъыьэюя".IndexOf(name);
        if (i >= 0)
            return _size[i];
        return 148f;
    }
}
