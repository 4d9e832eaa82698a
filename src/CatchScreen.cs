/*
 * Gives two debug tools: each frame it logs the angle between father's forward axis and the point
 * under the mouse, and on request it renders m_Camera off-screen into a screen-sized texture,
 * saves it as a PNG and returns it, with Pic supplying the full-screen rectangle.
 */
using UnityEngine;
using System.IO;

public class CatchScreen : MonoBehaviour
{
    public Camera m_Camera;
    public Rect m_Rect;
    public Transform father;

    // Update is called once per frame
    void Update()
    {

        //测试和father的夹角
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        Physics.Raycast(ray, out hit);

        Vector3 dir = hit.point - father.position;
        // Vector3.Angle gives 0 to 180 degrees with no sign, so points to the left and to the
        // right of forward read alike.
        float angle = Vector3.Angle(dir, father.forward);
        print(angle);
        Debug.DrawLine(hit.point, father.position);
    }
	public Texture2D Pic()
    {

		return CaptureCamera(m_Camera, new Rect(Screen.width * 0, Screen.height * 0, Screen.width * 1, Screen.height * 1));
    }

    //保存图片
    public Texture2D CaptureCamera(Camera camera, Rect rect)
	{
			// 创建一个RenderTexture对象
		RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 0);
		// 临时设置相关相机的targetTexture为rt, 并手动渲染相关相机
		camera.targetTexture = rt;
		camera.Render();

		// 激活这个rt, 并从中中读取像素。
		RenderTexture.active = rt;
		Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
		screenShot.ReadPixels(rect, 0, 0);// 注：这个时候，它是从RenderTexture.active中读取像素

		screenShot.Apply();

		// 重置相关参数，以使用camera继续在屏幕上显示
		camera.targetTexture = null;
		RenderTexture.active = null; // added to avoid errors
		Destroy(rt);

		// 最后将这些纹理数据，成一个png图片文件
		byte[] bytes = screenShot.EncodeToPNG();
		// The fixed file name means every capture overwrites the previous file.
		string filename = Application.dataPath + "/Screenshot.png";
        File.WriteAllBytes(filename, bytes);
        Debug.Log(string.Format("截屏了一张照片: {0}", filename));

		// 4. 返回截图的texture
		return screenShot;
	}
}
