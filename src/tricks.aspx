<%@ Page language="c#" Codebehind="tricks.aspx.cs" AutoEventWireup="false" Inherits="PhotoRoom.tricks" %>
<html>
	<head>
		<title>Photo Room</title>
	</head>
	<body>
		<img src="thumbnail.aspx?cmd=3&a=<%= AlbumIndex %>&i=<%= PictureIndex %>&z=<%= zoomIndex %>&c=<%= colorIndex %>&x=<%= xIndex %>&y=<%= yIndex %>">
		<p>
			<a href="<%= ImageUrl(PictureIndex - 1, zoomIndex, colorIndex, xIndex, yIndex) %>">previous</a>
			<a href="<%= ImageUrl(PictureIndex + 1, zoomIndex, colorIndex, xIndex, yIndex) %>">next</a>
			<a href="<%= ImageUrl(PictureIndex, zoomIndex + 1, colorIndex, xIndex, yIndex) %>">zoom in</a>
			<a href="<%= ImageUrl(PictureIndex, zoomIndex - 1, colorIndex, xIndex, yIndex) %>">zoom out</a>
			<a href="<%= ImageUrl(PictureIndex, zoomIndex, 1 - colorIndex, xIndex, yIndex) %>">greyscale</a>
			<a href="<%= ImageUrl(PictureIndex, zoomIndex, colorIndex, 1 - xIndex, yIndex) %>">mirror</a>
			<a href="<%= ImageUrl(PictureIndex, zoomIndex, colorIndex, xIndex, 1 - yIndex) %>">upside down</a>
			<a href="Default.aspx?a=<%= AlbumIndex %>">back to the album</a>
		</p>
	</body>
</html>
