// StdAfx.cpp : creates the precompiled header of [!output SAFE_PROJECT_NAME].
#include "StdAfx.h"
