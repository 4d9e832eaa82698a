/*
 * Finds the turning points of a sampled wave and counts the large drops between them as
 * distraction events, with GetSpinodal's output feeding GetDistractionNumber.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
//干扰事件管理脚本
public class DistractionManager : MonoBehaviour
{
    #region 计算波峰波谷
    //返回干扰波形的波峰波谷
    public static List<int> GetSpinodal(List<int> meds)
    {
        List<int> spinodals = new List<int>();
        // The first sample is overwritten with 0 in the caller's own list, so a wave starting
        // above 0 reads as rising at index 1; for [5,10,3,8] the result is [10,3].
        meds[0] = 0;
        for (int i = 1; i < meds.Count - 1; i++)
        {
            if ((meds[i] - meds[i - 1] < 0) && (meds[i + 1] - meds[i] >= 0))
            {
                //谷点
                spinodals.Add(meds[i]);
            }
            else if ((meds[i] - meds[i - 1] >= 0) && (meds[i + 1] - meds[i] < 0))
            {
                //峰点
                spinodals.Add(meds[i]);
            }
        }
        return spinodals;
    }

    public static int GetDistractionNumber(List<int> spinodals)
    {
        if (spinodals.Count < 2)
        {
            return 0;
        }
        int count = 0;

        for (int n = 0; n < spinodals.Count - 1; n++)
        {
            // With more than three points left, even indexes compare with the next point or,
            // failing that, with the point three ahead and then skip past it; for [90,60,70,20,50]
            // only the drop from 90 to 20 counts, giving 1.
            if (spinodals.Count - n > 3)
            {
                if (n % 2 == 0)
                {
                    if (spinodals[n] - spinodals[n + 1] > 35)
                    {
                        count++;
                    }
                    else
                    {
                        if (spinodals[n] - spinodals[n + 3] > 35)
                        {
                            count++;
                            n++;
                            n++;
                        }
                    }
                }
            }
            else
            {
                if (spinodals[n] - spinodals[n + 1] > 35)
                {
                    count++;
                }
            }
        }

        return count;
    }
    #endregion
}
