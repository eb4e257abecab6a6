/*
 * Logs 98.25 seconds as minute:second:hundredths: 98/60 gives 1, 98%60 gives 38, and 0.25*100
 * gives 25, so it prints 1:38:25.
 */
using UnityEngine;

public class RecordTest : MonoBehaviour
{
    void Awake()
    {
        float value = 98.25f;

        int minute = (int)value / 60;
        int second = (int)value % 60;
        int millisec = (int)((value - (int)value) * 100);

        var str = string.Format("{0}:{1:00}:{2:00}", minute, second, millisec);

        Debug.Log(str);
       
    }
}
