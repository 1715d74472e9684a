// Stand-in for iTween's MoveTo along a path (at a speed in units a second, scaled time), its
// Pause and Resume, and for iTweenPath, the named paths laid out in a scene.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear
    }

    Vector3[] path;
    float speed;
    int node;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.path = (Vector3[])args["path"];
        tween.speed = (float)args["speed"];
    }

    public static void Pause(GameObject target)
    {
        SetEnabled(target, false);
    }

    public static void Resume(GameObject target)
    {
        SetEnabled(target, true);
    }

    static void SetEnabled(GameObject target, bool enabled)
    {
        iTween tween = target.GetComponent<iTween>();
        if (tween != null)
        {
            tween.enabled = enabled;
        }
    }

    void Update()
    {
        float step = speed * Time.deltaTime;
        // Moves in straight lines from node to node and keeps the component after the last node,
        // whereas iTween's path move follows a curve through the nodes and removes itself when
        // done.
        while (node < path.Length && step > 0)
        {
            float distance = Vector3.Distance(transform.position, path[node]);
            transform.position = Vector3.MoveTowards(transform.position, path[node], step);
            step -= distance;
            if (step >= 0)
            {
                node++;
            }
        }
    }
}

public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    public static Vector3[] GetPath(string requestedName)
    {
        iTweenPath path = Engine.objects.Select(o => o.GetComponent<iTweenPath>()).FirstOrDefault(p => p != null && p.pathName == requestedName);
        return path == null ? null : path.nodes.ToArray();
    }
}
