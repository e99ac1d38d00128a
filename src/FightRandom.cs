using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public static class FightRandom
{
    /// <summary>
    /// 在区间内随机 count 个数字，返回的数组是随机且没有重复队的
    /// </summary>
    public static List<int> GenerateRandomUniqueNumbers(int count, int min, int max)
    {
        // count must not exceed max - min, because Random.Range(int, int) excludes max. Otherwise
        // the retry loop never finds a new value.
        List<int> randomNumbers = new List<int>();

        // Generate count unique random numbers.
        for (int i = 0; i < count; i++)
        {
            int randomNumber = Random.Range(min, max);
            while (randomNumbers.Contains(randomNumber))
            {
                randomNumber = Random.Range(min, max);
            }

            randomNumbers.Add(randomNumber);
        }

        // Shuffle the random numbers.
        for (int i = 0; i < count; i++)
        {
            int swapIndex = Random.Range(0, count);
            (randomNumbers[i], randomNumbers[swapIndex]) = (randomNumbers[swapIndex],
                randomNumbers[i]);
        }

        return randomNumbers;
    }


    /// <summary>
    /// 返回一个随机 bool 值，used to 判断是否暴击
    /// 传入的概率越大，返回 True 的概率越大
    /// </summary>
    /// <param name="rate"></param>
    /// <returns></returns>
    public static bool RandomBool(float rate = 0.5f)
    {
        // A rate within 0.001 of 1 always returns true.
        if (Mathf.Abs(rate - 1f) < 0.001) return true;
        return Random.value <= rate;
    }

    // 返回一个随机的地砖坐标
    public static HexCell RandomCell()
    {
        var grid = FightController.Instance.HexGrid;
        // Any cell is possible, occupied or not.
        return grid[Random.Range(0, grid.CellCount)];
    }
}
