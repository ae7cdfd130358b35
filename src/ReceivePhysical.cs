using UnityEngine;
using FenriNex;

public class ReceivePhysical : MonoBehaviour
{
    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Receive()
    {
        // Adds 20 stamina when the ad completes. The label always shows a fixed "/ 60" after the
        // value.
        new AdRewardVideo().LoadAndPlay(Globe.UserId, "reward1", delegate (bool isSuccess)
        {
            if (!isSuccess)
            {
                return;
            }
            SettingUtility.SetUserPhysical(SettingUtility.GetUserPhysical() + 20);
            MenuForm.Instance.physical.text = SettingUtility.GetUserPhysical().ToString()+ "/ 60";
            Close();
        });

    }
}
