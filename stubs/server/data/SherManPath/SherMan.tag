SherMan
