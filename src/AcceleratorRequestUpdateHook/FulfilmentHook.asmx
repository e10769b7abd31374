<%@ WebService Language="C#" Class="AcceleratorRequestUpdateHook.FulfilmentHook" %>
