/*
 * Keeps its object across scene loads and forwards application pause, resume and quit to the Umeng
 * analytics calls.
 */
using UnityEngine;
public class UmengAndroidLifeCycleCallBack : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
    }
    void OnApplicationPause(bool isPause)
    {
        if (isPause) Umeng.Analytics.onPause();//统计暂停
        else Umeng.Analytics.onResume();//统计恢复
    }
    void OnApplicationQuit()
    {
        Umeng.Analytics.onKillProcess();//统计杀掉进程
    }
}
