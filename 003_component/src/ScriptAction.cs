/*
 * Calls methods by name through reflection. Each ScriptActionMethod names a target object, a
 * component type name and a method, and keeps typed argument values in per-type lists ordered by
 * ParameterOrder. AddParameter fills those lists from a method's ParameterInfo, ParameterList
 * rebuilds the ordered arguments, and Run finds the component and method and calls it.
 * ScriptAction runs every entry of ActionList when it fires and draws dashed gizmo lines to each
 * target.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class ScriptActionMethod
{
    /// <summary>
    /// Plain entries are used for parameter types that have no typed subclass, and their null type
    /// and data reach Run as is.
    /// </summary>
    [Serializable]
    public class Parameter
    {
        public string name;

        public virtual Type GetDataType()
        {
            return null;
        }

        public virtual object GetData()
        {
            return null;
        }
    }

    [Serializable]
    public class IntParameter : Parameter
    {
        public int data;

        public override Type GetDataType()
        {
            return typeof(int);
        }

        public override object GetData()
        {
            return data;
        }
    }

    [Serializable]
    public class FloatParameter : Parameter
    {
        public float data;

        public override Type GetDataType()
        {
            return typeof(float);
        }

        public override object GetData()
        {
            return data;
        }
    }

    [Serializable]
    public class StringParameter : Parameter
    {
        public string data;

        public override Type GetDataType()
        {
            return typeof(string);
        }

        public override object GetData()
        {
            return data;
        }
    }

    [Serializable]
    public class ObjectParameter : Parameter
    {
        public UnityEngine.Object data;

        public override Type GetDataType()
        {
            return typeof(UnityEngine.Object);
        }

        public override object GetData()
        {
            return data;
        }
    }

    public GameObject Target;
    public string Script;
    public string Method;

    /// <summary>
    /// Parameter names in call order, each resolved against the typed lists by FindParameter.
    /// </summary>
    public List<string> ParameterOrder;
    public List<IntParameter> IntParameterList;
    public List<FloatParameter> FloatParameterList;
    public List<StringParameter> StringParameterList;
    public List<ObjectParameter> ObjectParameterList;

    public List<Parameter> UndefParameterList;

    public void ClearParameters()
    {
        ParameterOrder.Clear();
        IntParameterList.Clear();
        FloatParameterList.Clear();
        StringParameterList.Clear();
        ObjectParameterList.Clear();
        UndefParameterList.Clear();
    }

    public List<Parameter> ParameterList
    {
        get
        {
            // The list follows ParameterOrder, not the order of the typed lists.
            List<Parameter> list = new List<Parameter>();
            for (int index = 0; index < ParameterOrder.Count; index++)
            {
                string name = ParameterOrder[index];
                Parameter p = FindParameter(name);
                list.Add(p);
            }
            return list;
        }
    }

    public Parameter FindParameter(string p_name)
    {
        // Lists are searched in this order: int, float, string, object, undefined. A name held in
        // two lists resolves to the earlier list.
        Parameter param = IntParameterList.Find(it => it.name == p_name);
        if (param != null)
        {
            return param;
        }

        param = FloatParameterList.Find(it => it.name == p_name);
        if (param != null)
        {
            return param;
        }

        param = StringParameterList.Find(it => it.name == p_name);
        if (param != null)
        {
            return param;
        }

        param = ObjectParameterList.Find(it => it.name == p_name);
        if (param != null)
        {
            return param;
        }

        param = UndefParameterList.Find(it => it.name == p_name);
        if (param != null)
        {
            return param;
        }

        return null;
    }

    public void AddParameter(ParameterInfo p_param)
    {
        // A name that is already known is ignored, so adding a method's parameters twice adds
        // nothing new.
        Parameter parameter = FindParameter(p_param.Name);
        if (parameter != null)
        {
            return;
        }

        ParameterOrder.Add(p_param.Name);

        Type type = p_param.ParameterType;
        // The match uses the type's short name, so both System.Object and UnityEngine.Object fall
        // under "Object".
        switch (type.Name)
        {
            case "Int32":
                parameter = new IntParameter();
                parameter.name = p_param.Name;
                IntParameterList.Add(parameter as IntParameter);
                break;

            case "Single":
                parameter = new FloatParameter();
                parameter.name = p_param.Name;
                FloatParameterList.Add(parameter as FloatParameter);
                break;

            case "String":
                parameter = new StringParameter();
                parameter.name = p_param.Name;
                StringParameterList.Add(parameter as StringParameter);
                break;

            case "Object":
                parameter = new ObjectParameter();
                parameter.name = p_param.Name;
                ObjectParameterList.Add(parameter as ObjectParameter);
                break;

            default:
                parameter = new Parameter();
                parameter.name = p_param.Name;
                UndefParameterList.Add(parameter);
                break;
        }
    }

    public void Run()
    {
        if (Target == null)
        {
            // A missing target, script or method only logs and returns, so the remaining
            // ActionList entries still run.
            Debug.Log("TriggerAction> Target is null");
            return;
        }

        // The component is looked up by its type name string.
        Component script = Target.GetComponent(Script);
        if (script == null)
        {
            Debug.Log("TriggerAction> Target [" + Target.name + "] does not contains script [" + Script + "]");
            return;
        }

        MethodInfo method;
        List<Type> cache = new List<Type>();
        List<object> data = new List<object>();

        List<ScriptActionMethod.Parameter> parameter_list = ParameterList;
        for (int index = 0; index < parameter_list.Count; index++)
        {
            // A null type from an undefined parameter is added to the type array, and the typed
            // lookup is then skipped.
            cache.Add(parameter_list[index].GetDataType());
            data.Add(parameter_list[index].GetData());
        }

        // A parameterless overload is tried first, and if it exists it is called with no arguments
        // even when parameters are configured.
        method = script.GetType().GetMethod(Method, new Type[]{});
        if (method == null)
        {
            // Otherwise the overload whose parameter types match the configured list is used, so
            // (int, string) needs an int entry and then a string entry in ParameterOrder.
            method = cache.Contains(null) ? null : script.GetType().GetMethod(Method, cache.ToArray());
            if (method == null)
            {
                Debug.Log("TriggerAction> Target [" + Target.name + "][" + Script + "] method [" + Method + "] does not exist.");
                return;
            }

            // Arguments are passed in ParameterOrder order, boxed as objects.
            method.Invoke(script, data.ToArray());
        }
        else
        {
            method.Invoke(script, new object[] { } );
        }
    }
}

public class ScriptAction : GameAction
{
    public List<ScriptActionMethod> ActionList;

    public override void OnAction()
    {
        for (int index = 0; index < ActionList.Count; index++)
        {
            ActionList[index].Run();
        }
    }

    /// <summary>
    /// Draws a half-transparent dashed line from this object to each method's target, alternating
    /// black and yellow segments of 0.5 units.
    /// </summary>
    void OnDrawGizmos()
    {
        if (ActionList != null)
        {
            foreach (ScriptActionMethod method in ActionList)
            {
                if (method.Target == null)
                {
                    continue;
                }

                Vector3 origin = transform.position;
                Vector3 next = method.Target.transform.position;

                Vector3 direction = (next - origin).normalized;
                float distance = (next - origin).magnitude;
                float gap = 0.5f;
                int steps = 0;
                Vector3 start = origin;
                while (true)
                {
                    Color c = ((steps % 2) == 0) ? Color.black : Color.yellow;
                    c.a = 0.5f;
                    Gizmos.color = c;
                    // The last segment is cut to what remains, so 1.2 units draws 0.5, 0.5 and
                    // 0.2, and the loop then exits.
                    Gizmos.DrawLine(start, start + direction * Mathf.Min(gap, distance));
                    start += direction * Mathf.Min(gap, distance);
                    ++steps;
                    distance -= gap;
                    if (distance <= 0)
                    {
                        break;
                    }
                }
                Gizmos.color = Color.white;
            }
        }
    }
}
