<%@ WebHandler Language="C#" Class="Ixlelin.Framework.XNavigator" %>
