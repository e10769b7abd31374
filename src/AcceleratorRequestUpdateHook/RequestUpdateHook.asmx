<%@ WebService Language="C#" Class="AcceleratorRequestUpdateHook.RequestUpdateHook" %>
