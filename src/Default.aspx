<%@ Page language="c#" Codebehind="Default.aspx.cs" AutoEventWireup="false" Inherits="PhotoRoom._default" %>
<html>
	<head>
		<title>Photo Room</title>
	</head>
	<body>
		<asp:Repeater id="albumNames" runat="server">
			<ItemTemplate>
				<a href="Default.aspx?a=<%# Container.ItemIndex %>"><%# FormatAlbumName((string) Container.DataItem) %></a><br>
			</ItemTemplate>
		</asp:Repeater>
		<h2><asp:Label id="albumName" runat="server" /></h2>
		<asp:Repeater id="albumImages" runat="server">
			<HeaderTemplate><%# DisplayInTable ? "<table>" : "" %></HeaderTemplate>
			<ItemTemplate><%# SeparatorTDStart(Container.ItemIndex) %><a href="tricks.aspx?a=<%# AlbumIndex %>&i=<%# Container.ItemIndex + IndexOffset %>"><img src="thumbnail.aspx?cmd=2&a=<%# AlbumIndex %>&i=<%# Container.ItemIndex + IndexOffset %>" alt="<%# DisplayFileNameInAlt ? FormatFileName(Container.DataItem) : "" %>" <%# SetHeightWidth(Container.ItemIndex) %>></a><%# SeparatorTDEnd(Container.ItemIndex) %></ItemTemplate>
			<FooterTemplate><%# DisplayInTable ? "</table>" : "" %></FooterTemplate>
		</asp:Repeater>
		<% if (EnablePaging && PageIndex > 0) { %><a href="Default.aspx?a=<%= AlbumIndex %>&p=<%= PageIndex - 1 %>">previous</a><% } %>
		<% if (EnablePaging && PageIndex < LastPage) { %><a href="Default.aspx?a=<%= AlbumIndex %>&p=<%= PageIndex + 1 %>">next</a><% } %>
		<p><a href="slideshow.aspx?t=5&a=<%= AlbumIndex %>&i=0">slideshow</a></p>
	</body>
</html>
