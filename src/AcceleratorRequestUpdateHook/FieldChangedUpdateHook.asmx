<%@ WebService Language="C#" Class="AcceleratorRequestUpdateHook.FieldChangedUpdateHook" %>
