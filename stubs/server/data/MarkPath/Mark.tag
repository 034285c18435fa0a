Mark
