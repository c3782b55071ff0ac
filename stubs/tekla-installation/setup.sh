#!/usr/bin/env bash
# Stand-in for an installed Tekla Structures 2020, as the installer (006_ZendaTix) finds one:
# lays this folder's registry entry, program folder and data folder out in DIR (made if missing),
# with DIR's real path written in, and prints the MONO_REGISTRY_PATH that makes Mono's HKLM read it.
# Usage: setup.sh DIR
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
mkdir -p "$1"
root="$(cd "$1" && pwd)"
cp -r "$here/registry" "$here/TeklaStructures" "$root/"
mkdir -p "$root/ProgramData/Environments/default"
sed -i "s|@ROOT@|$root|" "$root/registry/LocalMachine/software/microsoft/windows/currentversion/uninstall/teklastructures2020/values.xml" \
    "$root/TeklaStructures/2020/nt/bin/TeklaStructures.ini"
echo "export MONO_REGISTRY_PATH=$root/registry"
