<%@ Application Codebehind="Global.asax.cs" Inherits="PhotoRoom.Global" %>
