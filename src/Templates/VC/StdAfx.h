// StdAfx.h : what every source file of the project includes first; it is compiled once into the
// precompiled header.
#pragma once

#using <mscorlib.dll>
#using <csUnit.dll>
