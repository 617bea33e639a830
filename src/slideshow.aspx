<%@ Page language="c#" Codebehind="slideshow.aspx.cs" AutoEventWireup="false" Inherits="PhotoRoom.slideshow" %>
<html>
	<head>
		<title>Slideshow</title>
		<meta http-equiv="refresh" content="<%= TimeInterval %>; url=<%= SlideShowUrl(TimeInterval, PictureIndex + 1) %>">
	</head>
	<body>
		<img src="thumbnail.aspx?cmd=1&a=<%= AlbumIndex %>&i=<%= PictureIndex %>">
		<p><a href="Default.aspx?a=<%= AlbumIndex %>">back to the album</a></p>
	</body>
</html>
