/*
 * Edits a level as a grid of clickable cells in two halves: columns 0 to col-1 hold obstacle
 * kinds, and columns col to 2col-1 hold coin kinds. Save writes a header string, then col and row,
 * then every code; Load reads them back in the same order into celCode. GenCode copies cell kinds
 * into celCode, and ApplyCode copies them back, so Gen must have built cells of the same size
 * first. Outside the editor, Awake loads level 0 and walks Pattern 0's "Way" path with Navigate2,
 * placing objects one grid row at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[Serializable]
public class KGEditor : MonoBehaviour
{
    public string FileUrl = "D:/selnora23.txt";
    public string url = string.Empty;

    public int col = 3;
    public int row = 5;

    public GameObject p;

    /// <summary>
    /// The first index spans both halves (col * 2) and the second is the row; Gen reallocates this
    /// array to match col and row.
    /// </summary>
    public GameObject[,] cel = new GameObject[10, 10];

    /// <summary>
    /// Shares cel's layout; 0 means empty, and any other value indexes obj for the left half or
    /// Coin for the right half.
    /// </summary>
    public int[,] celCode;

    public Transform[] Pattern;

    public Transform[] obj;
    public Transform[] Coin;

    public float LineSpace = 3;
    public Transform me;

    public bool IsEditor = true;
    public bool done = false;
    public bool CanWork = false;
    public string FileName = "Level1.lv";
    /// <summary>
    /// SetDots fills this list; nextNode indexes the waypoint Navigate2 is heading toward and must
    /// be reset to 1 before each new path.
    /// </summary>
    public List<Transform> Waydots = new List<Transform>();
    public int nextNode = 1;

    public void Awake()
    {
        if (!IsEditor)
        {
            Load(0);
            ApplyToPattern(0);
        }
    }
    public void Gen()
    {
        // Clears earlier cells so that regenerating does not stack grids.
        foreach (Transform ee in me)
        {
            Destroy(ee.gameObject);
        }
        // With the defaults col 3 and row 5, cells are 10 by 20, centred at x 5, 15, 25 and y 10
        // to 90.
        float size_x = 30f / col;
        float size_y = 100f / row;
        cel = new GameObject[col * 2, row];
        for (int x = 0; x < col; x++)
        {
            for (int y = 0; y < row; y++)
            {
                cel[x, y] = Instantiate(p, new Vector3((x + 0.5f) * size_x, (y + 0.5f) * size_y, 0), Quaternion.identity) as GameObject;
                cel[x, y].transform.localScale = new Vector3(1 - size_x, 1 - size_y, 1);
                cel[x, y].transform.parent = me;

                // This is the mirrored coin half, shifted 40 units right.
                cel[x + col, y] = Instantiate(p, new Vector3((x + 0.5f) * size_x + 40, (y + 0.5f) * size_y, 0), Quaternion.identity) as GameObject;
                cel[x + col, y].transform.localScale = new Vector3(1 - size_x, 1 - size_y, 1);
                cel[x + col, y].transform.parent = me;
            }
        }
    }
    public void GenCode()
    {
        celCode = new int[col * 2, row];
        for (int x = 0; x < col * 2; x++)
        {
            for (int y = 0; y < row; y++)
            {
                celCode[x, y] = ((KGItem)cel[x, y].GetComponent(typeof(KGItem))).GetKind();
            }
        }
    }
    public void ApplyCode()
    {
        for (int x = 0; x < col * 2; x++)
        {
            for (int y = 0; y < row; y++)
            {
                ((KGItem)cel[x, y].GetComponent(typeof(KGItem))).SetKind(celCode[x, y]);
            }
        }
    }
    public void ApplyToPattern(int i)
    {
        // GetComponentsInChildren includes W itself at index 0, so index 1 is the first waypoint.
        Transform W = Pattern[i].transform.Find("Way");
        Component[] Waypoints = W.GetComponentsInChildren(typeof(Transform));
        Transform pos = (Transform)Waypoints[1];

        Vector3 RealOut = pos.position;

        float size_y = 100f / row;

        SetDots(W);
        Nav test = null;

        // Five steps of size_y/10 put row 0 half a row along the path, and ten steps put each
        // later row one row further. With row 5 this gives 10, 30, 50 and so on, matching the cell
        // centres (y + 0.5) * size_y.
        for (int realy = 0; realy < 5; realy++)
        {
            test = Navigate2(RealOut, size_y / 10);
            RealOut = test.position;
        }
        AddCel(test, 0, i);
        for (int y = 1; y < row; y++)
        {
            for (int realy = 0; realy < 10; realy++)
            {
                test = Navigate2(RealOut, size_y / 10);
                RealOut = test.position;
            }
            AddCel(test, y, i);
        }
    }
    public void AddCel(Nav N, int y, int i)
    {
        Vector3 start;

        Transform sample = null;
        // Lane 0 sits left of the path by LineSpace, lane 1 on it and lane 2 to its right, all one
        // unit lower. Obstacles go under "_Mavane" and coins under "_Coins", facing along the
        // path.
        if (celCode[0, y] != 0)
        {
            // Cross(up, direction) points to the path's right, so subtracting it moves left.
            start = N.position - Vector3.Cross(Vector3.up, N.direction) * LineSpace - Vector3.up;
            sample = Instantiate(obj[celCode[0, y]], start, Quaternion.LookRotation(N.direction)) as Transform;
            sample.parent = Pattern[i].Find("_Mavane");
        }
        if (celCode[0 + col, y] != 0)
        {
            start = N.position - Vector3.Cross(Vector3.up, N.direction) * LineSpace - Vector3.up;
            sample = Instantiate(Coin[celCode[0 + col, y]], start, Quaternion.LookRotation(N.direction)) as Transform;
            sample.parent = Pattern[i].Find("_Coins");
        }


        if (celCode[1, y] != 0)
        {
            start = N.position - Vector3.up;
            sample = Instantiate(obj[celCode[1, y]], start, Quaternion.LookRotation(N.direction)) as Transform;
            sample.parent = Pattern[i].Find("_Mavane");
        }
        if (celCode[1 + col, y] != 0)
        {
            start = N.position - Vector3.up;
            sample = Instantiate(Coin[celCode[1 + col, y]], start, Quaternion.LookRotation(N.direction)) as Transform;
            sample.parent = Pattern[i].Find("_Coins");
        }


        if (celCode[2, y] != 0)
        {
            start = N.position + Vector3.Cross(Vector3.up, N.direction) * LineSpace - Vector3.up;
            sample = Instantiate(obj[celCode[2, y]], start, Quaternion.LookRotation(N.direction)) as Transform;
            sample.parent = Pattern[i].Find("_Mavane");
        }
        if (celCode[2 + col, y] != 0)
        {
            start = N.position + Vector3.Cross(Vector3.up, N.direction) * LineSpace - Vector3.up;
            sample = Instantiate(Coin[celCode[2 + col, y]], start, Quaternion.LookRotation(N.direction)) as Transform;
            sample.parent = Pattern[i].Find("_Coins");
        }
    }

    public void Save()
    {
        FileStream F;
        BinaryWriter BW;

        // Refreshes celCode so the file holds the current clicks.
        GenCode();

        F = new FileStream(FileUrl, FileMode.OpenOrCreate, FileAccess.ReadWrite);
        BW = new BinaryWriter(F);

        // BinaryWriter length-prefixes this string, and Load skips it with ReadString.
        BW.Write("Code by SelnoraMelberio");
        BW.Write(col);
        BW.Write(row);

        for (int x = 0; x < col * 2; x++)
        {
            for (int y = 0; y < row; y++)
                BW.Write(celCode[x, y]);
        }
        BW.Close();
        F.Close();
    }
    public void Load(int i)
    {
        // For example, url "Levels/" and i 0 give "Levels/0.lv". A later Save writes to this same
        // path.
        FileUrl = url + i + ".lv";
        FileStream F;
        BinaryReader BR;

        F = new FileStream(FileUrl, FileMode.Open, FileAccess.ReadWrite);
        BR = new BinaryReader(F);

        BR.ReadString();
        // col and row come from the file, so celCode's size follows the file and not the GUI
        // fields.
        col = BR.ReadInt32();
        row = BR.ReadInt32();
        celCode = new int[col * 2, row];
        for (int x = 0; x < col * 2; x++)
        {
            for (int y = 0; y < row; y++)
                celCode[x, y] = BR.ReadInt32();
        }
        BR.Close();
        F.Close();
    }
    public void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "Light Gizmo.tiff");

        if (!IsEditor)
            return;

        if (!CanWork)
            return;

        if (done)
            return;

        // Builds patterns 0 to 6 from files 555 to 561. The done flag keeps repeated gizmo redraws
        // from placing everything again.
        for (int i = 0; i < 7; i++)
        {
            nextNode = 1;
            Load(i + 555);
            ApplyToPattern(i);
        }
        done = true;
        nextNode = 1;
    }

    public Nav Navigate2(Vector3 T, float Speed)
    {
        Nav nav = new Nav();

        // Each call moves T by Speed toward the current waypoint and reports that heading. Once T
        // is within 2 units of the waypoint, the next call targets the following one.
        Vector3 end = Waydots[nextNode].position - T;

        nav.position = T + end.normalized * Speed;
        nav.direction = end.normalized;

        if (end.magnitude < 2) { nextNode++; }
        return nav;
    }
    public void SetDots(Transform T)
    {
        Waydots.Clear();
        Component[] C = T.GetComponentsInChildren(typeof(Transform));
        // Starts at 1 to skip T itself.
        for (int i = 1; i < C.Length; i++)
            Waydots.Add((Transform)C[i]);
    }

    public void OnGUI()
    {
        if (!IsEditor)
        {
            if (GUILayout.Button("   Edit   "))
                Application.LoadLevel("EditorTest");
        }

        else
        {
            FileName = GUILayout.TextArea(FileName, 200);
            int.TryParse(GUILayout.TextArea(col + "", 200), out col);
            int.TryParse(GUILayout.TextArea(row + "", 200), out row);

            if (GUILayout.Button("Generate"))
                Gen();
            if (GUILayout.Button("Save"))
                Save();
            if (GUILayout.Button("Load"))
            {
                // Order matters: Load sets col and row, Gen builds cells of that size, and
                // ApplyCode sets their kinds.
                Load(0);
                Gen();
                ApplyCode();
            }
            if (GUILayout.Button("Play"))
            {
                // Before switching scenes, stores the chosen file's path under the data folder.
                StaticsVars.FileUrl = Application.dataPath + "/" + FileName;
                Application.LoadLevel("backup");
            }
        }
    }

}
