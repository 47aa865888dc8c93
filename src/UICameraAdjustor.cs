/*
 * Fits an orthographic camera to the device screen once, in Awake, by comparing the device's
 * width-to-height ratio with the design ratio set by standard_width and standard_height. Only
 * screens narrower than the design get a new size. A wider or equal screen keeps the camera's
 * existing size.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICameraAdjustor : MonoBehaviour
{
    /// <summary>
    /// 设计宽度，按照csv表设计的分辨率
    /// </summary>
    public float standard_width = 750;
    /// <summary>
    /// 设计高度，按照csv表设计的分辨率
    /// </summary>
    public float standard_height = 1334;

    /// <summary>
    /// 摄像机
    /// </summary>
    public Camera camera;

    /// <summary>
    /// 设备的宽度
    /// </summary>
    private float device_width;

    /// <summary>
    /// 设备的高度
    /// </summary>
    private float device_height;

    private void Awake()
    {
        device_width = Screen.width;
        device_height = Screen.height;
        SetCameraSize();
    }

    /// <summary>
    /// 设置正交摄像机的大小
    /// </summary>
    private void SetCameraSize()
    {
        float ortho_size = 0.0f;
        //设计长宽比
        float std_ratio = standard_width / standard_height;
        //手机长宽比
        float real_ratio = device_width / device_height;
        //判断手机长宽比是否比设计长宽比小
        if (real_ratio < std_ratio)
        {
            //比设计的高度长，则放大显示到视野
            ortho_size = std_ratio / real_ratio;
            // For a 1080 by 2340 screen the ratios are 0.4615 and 0.5622, so the size becomes
            // 0.5622 / 0.4615, about 1.218.
            camera.orthographicSize = ortho_size;
        }
        Debug.Log(camera.orthographicSize);
    }
}
