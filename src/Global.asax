<%@ Application Codebehind="Global.asax.cs" Inherits="Scheduler_Web.MvcApplication" Language="C#" %>
