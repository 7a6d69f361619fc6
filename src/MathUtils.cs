using System.Collections.Generic;

/// <summary>
/// Random picks and shuffles drawn from UnityEngine.Random, so a seeded generator repeats them.
/// </summary>
public static class MathUtils
{
    /// <summary>
    /// An index picked with chance weight / sum of weights, e.g. {1, 3} gives 1 three times in four.
    /// </summary>
    public static int RandomByWeight(int[] weights)
    {
        int sum = 0;
        for (int i = 0; i < weights.Length; i++)
        {
            sum += weights[i];
        }
        int value = UnityEngine.Random.Range(0, sum);
        for (int i = 0; i < weights.Length; i++)
        {
            value -= weights[i];
            if (value < 0)
            {
                return i;
            }
        }
        return weights.Length - 1;
    }

    public static T RandomInArray<T>(IList<T> array)
    {
        return array[UnityEngine.Random.Range(0, array.Count)];
    }

    public static T RandomInList<T>(List<T> list)
    {
        return RandomInArray(list);
    }

    /// <summary>
    /// Shuffles in place (Fisher-Yates).
    /// </summary>
    public static void RandomSortArray<T>(T[] array)
    {
        RandomSortList(array);
    }

    public static void RandomSortList<T>(IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    /// <summary>
    /// The value of the largest key not above number, 0 when every key is above it; e.g. with
    /// {3:1, 6:2} 5 gives 1 and 2 gives 0.
    /// </summary>
    public static int GetMaxValueInDic(this int number, Dictionary<int, int> dic)
    {
        int bestKey = int.MinValue;
        int value = 0;
        foreach (var pair in dic)
        {
            if (pair.Key <= number && pair.Key >= bestKey)
            {
                bestKey = pair.Key;
                value = pair.Value;
            }
        }
        return value;
    }
}
