using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The labels of one body model, as the files in Resources/body hold them and JsonUtility reads them.
/// </summary>
[Serializable]
public class JSONLabelData
{
    public JSONLabel[] label;

    public void RemoveUnusedLabels()
    {
        label = label.Where(l => l.used).ToArray();
    }
}

/// <summary>
/// One label: its text, whether the quiz uses it and only in advanced mode, the point on the model it names and
/// where its 3D label stands.
/// </summary>
[Serializable]
public class JSONLabel
{
    public string text;
    public bool used;
    public bool advanced;
    public JSONPosition objectTarget = new JSONPosition();
    public JSONPosition labelPosition = new JSONPosition();

    public Vector3 GetObjectTarget()
    {
        return objectTarget.ToVector3();
    }

    public void SetLabelPosition(Vector3 position)
    {
        labelPosition.SetPosition(position.x, position.y, position.z);
    }

    public Vector3 GetLabelPosition()
    {
        return labelPosition.ToVector3();
    }
}

[Serializable]
public class JSONPosition
{
    public float x;
    public float y;
    public float z;

    public void SetPosition(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public Vector3 ToVector3()
    {
        return new Vector3(x, y, z);
    }
}
