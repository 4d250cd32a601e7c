@echo off
rem CompileAll <source folder> <output name> <runtime folder> <resource folder>
rem Compiles every .cs file of the source folder into <output name>.dll with the C# compiler of
rem the runtime folder (csc.exe, or mcs.exe where a Mono runtime has no csc.exe), then makes the
rem device's <output name>.pe with MakePE.exe of the resource folder. The output name and the resource
rem folder are relative to the source folder.
cd /d %1
set CSC=%3\csc.exe
if not exist %CSC% set CSC=%3\mcs.exe
%CSC% /nologo /target:library /out:%2.dll *.cs 2>&1
if errorlevel 1 exit /b 1
%4\MakePE.exe %2.dll %2.pe 2>&1
