/*
 * Builds indented plain text of an object's JsonIO-enumerated fields, with values wrapped in
 * rich-text color tags. Field titles can be translated through Translations. Nested
 * data-serializable fields recurse, with a heading and deeper indentation when they have a name.
 * PrintObjCompare prints float fields from two objects of the same type, together with their
 * difference. The indentation depth persists across calls and is changed only by Tab and UnTab.
 */
using UnityEngine;
using System.Text;
using JsonIO;

public class DataPrinter {
    /// <summary>
    /// Indentation depth. Each level adds four spaces to currentTabStr, which UpdateTab rebuilds.
    /// </summary>
    int currentTabs = 0;
    public int Capacity {
        get { return sb.Capacity; }
        set { sb.Capacity = value; }
    }

    StringBuilder sb = new StringBuilder();

    /// <summary>
    /// When true and a Translations instance exists, titles are replaced by their translated text.
    /// </summary>
    public bool translate = true;
    /// <summary>
    /// When true, float fields that are exactly 0 are left out.
    /// </summary>
    public bool ignoreZeroValue = true;

    string currentTabStr = string.Empty;

    public void Clear() {
        // Setting Length to 0 keeps the allocated capacity and leaves the indentation unchanged.
        sb.Length = 0;
    }

    public override string ToString() {
        return sb.ToString();
    }

    public static string ToString(object obj) {
        // Uses a fresh printer, so the defaults apply: translate on and zeros skipped.
        DataPrinter dp = new DataPrinter();
        dp.PrintObj(obj);
        return dp.ToString();
    }

    public string Translate(string s) {
        // Null or empty titles become an empty string and are never looked up.
        if (string.IsNullOrEmpty(s)) {
            return string.Empty;
        }

        if (translate && Translations.Instance != null) {
            return Translations.Instance.GetTextValue(s);
        }
        return s;
    }

    public string Name(FieldProp field) {
        return Translate(field.attr.Title);
    }

    void UpdateTab() {
        // Example: at depth 2 the prefix is 8 spaces.
        currentTabStr = new string(' ', currentTabs*4);
    }

    public void Tab() {
        currentTabs++;
        UpdateTab();
    }

    public void UnTab() {
        // Clamped so that an extra UnTab cannot go below zero indentation.
        currentTabs = Mathf.Max(0, currentTabs - 1);
        UpdateTab();
    }

    public void Printf(string fmt, params object[] args) {
        sb.Append(currentTabStr);
        sb.AppendFormat(fmt, args);
        sb.Append("\n");
    }

    public void Print(string s = "") {
        sb.Append(currentTabStr);
        sb.Append(s);
        sb.Append("\n");
    }

    public void PrintNV(string n, string v) {
        n = Translate(n);
        Printf("{0} <color=yellow>{1}</color>", n, v);
    }

    public void PrintNVCompare(string n, float f1, float f2) {
        if (f1 == f2) {
            PrintNV(n, f1.ToString());
        } else {
            n = Translate(n);
            float diff = f1 - f2;
            // Example: f1 12 and f2 10 give diff 2, printed "(+2)" in green. f1 8 and f2 10 give
            // "(-2)" in red. The "+0;-0" format rounds to whole numbers, so a diff of 0.4 prints
            // "(+0)" in green.
            Printf("{0} <color=yellow>{1}</color> <color={3}>({2:+0;-0})</color>", n, f1, diff, diff > 0f ? "green" : "red");
        }
    }

    public void PrintObj(object obj, int group = -1) {
        if (obj == null) {
            Print("null!");
            return;
        }

        JsonIO.Util.EnumFields(obj.GetType(), (FieldProp field) => {
            // A group of -1 prints every field; any other value prints only fields whose attribute
            // Group matches.
            if (group >= 0 && group != field.attr.Group) {
            } else {
                object a = field.GetValue(obj);
                // The zero check applies only to float fields, and the cast unboxes the reflected
                // value.
                if (ignoreZeroValue && field.FieldType == typeof(float) && (float)a == 0f) {
                } else {
                    // A nested serializable field with a Name gets a heading and one level of
                    // indentation. Without a Name, its fields print flat at the current level.
                    if (JsonIO.Util.IsDataSerializable(field.FieldType)) {
                        if (!string.IsNullOrEmpty(field.attr.Name)) {
                            Printf("{0}:", Name(field));
                            Tab();
                            PrintObj(a, group);
                            UnTab();
                        } else {
                            PrintObj(a, group);
                        }
                    } else {
                        // Other fields print as title and value; Convert.ToString turns a null
                        // value into an empty string.
                        PrintNV(field.attr.Title, System.Convert.ToString(a));
                    }
                }
            }
        });
    }

    public void PrintObjCompare(object obj1, object obj2, int group = -1) {
        if (obj1 != null) {
            JsonIO.Util.EnumFields(obj1.GetType(), (FieldProp field) => {
                object a = field.GetValue(obj1);
                object b = field.GetValue(obj2);

                // Nested objects recurse before the group check, so a nested object's fields are
                // still visited, with the same group filter, when the outer field's group does not
                // match.
                if (JsonIO.Util.IsDataSerializable(field.FieldType)) {
                    if (!string.IsNullOrEmpty(field.attr.Name)) {
                        Printf("{0}:", Name(field));
                        Tab();
                        PrintObjCompare(a, b, group);
                        UnTab();
                    } else {
                        PrintObjCompare(a, b, group);
                    }
                }

                if (group >= 0 && group != field.attr.Group) {
                } else {
                    // Only float leaf fields are printed in the comparison. The zero skip checks
                    // only obj1's value, so a change from 0 to a non-zero value is hidden.
                    if (field.FieldType == typeof(float)) {
                        string name = field.attr.Title;
                        float f1 = (float)a;
                        float f2 = (float)b;
                        if (ignoreZeroValue && f1 == 0f) {
                        } else {
                            PrintNVCompare(name, f1, f2);
                        }
                    }
                }
            });
        }
    }
}
