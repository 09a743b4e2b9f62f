// Stand-in for NGUI's EventDelegate (the NGUI UI asset is not available here): a callback, or a target script and method name, that Execute runs.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    private MonoBehaviour _target;
    private string _methodName;
    private Callback _callback;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        _callback = call;
        if (call != null)
        {
            _target = call.Target as MonoBehaviour;
            _methodName = call.Method.Name;
        }
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        _target = target;
        _methodName = methodName;
    }

    public MonoBehaviour target
    {
        get { return _target; }
    }

    public string methodName
    {
        get { return _methodName; }
    }

    /// <summary>
    /// Runs the callback, or else the target's parameterless method of that name (found on the
    /// target's class or its bases). False when there was nothing to run.
    /// </summary>
    public bool Execute()
    {
        if (_callback != null)
        {
            _callback();
            return true;
        }

        if (_target == null || string.IsNullOrEmpty(_methodName))
        {
            return false;
        }

        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        for (System.Type type = _target.GetType(); type != null; type = type.BaseType)
        {
            MethodInfo method = type.GetMethod(_methodName, flags | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
            if (method != null)
            {
                method.Invoke(_target, null);
                return true;
            }
        }

        Debug.LogError("EventDelegate: " + _target.GetType().Name + " has no method " + _methodName + "()");
        return false;
    }

    /// <summary>
    /// Runs every delegate of the list, in order; the list may change while it runs.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }

        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }
}
