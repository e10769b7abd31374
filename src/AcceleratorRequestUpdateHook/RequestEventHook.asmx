<%@ WebService Language="C#" Class="AcceleratorRequestUpdateHook.RequestEventHook" %>
