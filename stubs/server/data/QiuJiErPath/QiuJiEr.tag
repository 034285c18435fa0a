QiuJiEr
