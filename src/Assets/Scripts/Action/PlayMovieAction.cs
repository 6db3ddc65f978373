using UnityEngine;
using System.Collections;

/// <summary>
/// Action for playing movies. Currently only plays movies on iOS and Android devices
/// </summary>
public class PlayMovieAction : Action
{
    public const FullScreenMovieControlMode kMobileControlMode = FullScreenMovieControlMode.CancelOnInput;
    public const FullScreenMovieScalingMode kMobileScalingMode = FullScreenMovieScalingMode.AspectFill;

    public Color m_mobileBgColor;

    public string m_path = "Movies/example.mp4";

    public override string ActionName { get { return "Play Movie"; } }
    public override bool AlwaysWaits { get { return true; } }

    protected override IEnumerator _StartAction()
    {
        #if(UNITY_IPHONE || UNITY_ANDROID)

        Debug.Log("Mobile Movie Playing");
        Handheld.PlayFullScreenMovie(m_path, m_mobileBgColor, kMobileControlMode, kMobileScalingMode);
        Debug.Log("Movie finished");

        #else
		
		//Error, unsupported platform

		#endif

        yield break;
    }

    protected Mesh GenerateMesh()
    {
        Vector3[] verts = new Vector3[4] 
        { new Vector3(SystemGUI.NormalWorld.x, SystemGUI.NormalWorld.y, 0),
          new Vector3(SystemGUI.NormalWorld.xMax, SystemGUI.NormalWorld.y, 0),
          new Vector3(SystemGUI.NormalWorld.x, SystemGUI.NormalWorld.yMax, 0),
          new Vector3(SystemGUI.NormalWorld.xMax, SystemGUI.NormalWorld.yMax, 0),
        };

        Vector3[] normals = new Vector3[4];
        for (int i = 0; i < 4; ++i) normals[i] = -Vector3.forward;

        Vector2[] uv = new Vector2[4] { 
            new Vector2(0, 0), 
            new Vector2(1, 0), 
            new Vector2(0, 1), 
            new Vector2(1, 1) 
        };

        int[] tris = new int[6] { 
            0, 2, 1, // first triangle
            3, 1, 2 // second triangle
        };

        Mesh m = new Mesh();
        m.name = "Movie Mesh";
        m.vertices = verts;
        m.normals = normals;
        m.uv = uv;
        m.triangles = tris;
        m.RecalculateBounds();

        return m;
    }
}
