<%@ Control Language="C#" Inherits="Welririx.Billing.RebateGroupBlank" %>
