/*
 * Two enums: text layout (Compact or Indent) and container kind (Array or Object).
 */
using System;

namespace SimpleJSON {
    #region Enumerations

    public enum JSONTextMode { Compact, Indent }
    public enum JSONContainerType { Array, Object }

    #endregion Enumerations
}
