#!/usr/bin/env bash
# DeskClear を Mono で起動する（表示先は $DISPLAY）
set -e
cd "$(dirname "$0")"
dotnet build src/DeskClear.csproj --nologo -v q
export PUBLIC="${PUBLIC:-$HOME/Public}" MONO_IOMAP=all
mkdir -p "${XDG_DESKTOP_DIR:-$HOME/Desktop}" "$PUBLIC/Desktop"
exec mono src/bin/Debug/net48/DeskClear.exe
