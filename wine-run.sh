#!/usr/bin/env bash
# Publishes a Windows Forms project as a self-contained Windows build and runs it under Wine,
# under xvfb-run when there is no display. The arguments after the project go to the program.
# Usage: ./wine-run.sh <project.csproj> [arguments...]
set -euo pipefail
# Every Wine command shares one display, so without one the whole script runs under xvfb-run.
[ -n "${DISPLAY:-}" ] || exec xvfb-run -a "$0" "$@"
project=$1
shift
rid=win-x64
[ "$(uname -m)" = aarch64 ] && rid=win-arm64
out="$(dirname "$project")/bin/wine-$rid"
dotnet publish "$project" -r "$rid" --self-contained -o "$out" -nologo -v quiet >&2

# .NET's write-xor-execute memory mapping crashes the runtime under Wine ("Internal CLR error").
export DOTNET_EnableWriteXorExecute=0 WINEDEBUG=-all
# Wine has no Segoe UI or Microsoft Sans Serif; map them once. A new Wine prefix is made here
# without Wine's Mono and Gecko, whose installers would ask for a download.
if ! WINEDLLOVERRIDES="mscoree,mshtml=" wine reg query 'HKCU\Software\Wine\Fonts\Replacements' /v 'Segoe UI' >/dev/null 2>&1; then
    for font in 'Segoe UI' 'Microsoft Sans Serif'; do
        WINEDLLOVERRIDES="mscoree,mshtml=" wine reg add 'HKCU\Software\Wine\Fonts\Replacements' /v "$font" /t REG_SZ /d 'Liberation Sans' /f >/dev/null
    done
    wineserver -w
fi

exec wine "$out/$(basename "$project" .csproj).exe" "$@"
