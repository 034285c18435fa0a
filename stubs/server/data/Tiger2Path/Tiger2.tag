Tiger2
