#!/usr/bin/env bash
# Stand-in for an installed Tekla Structures 2020, as the installer (006_ZendaTix) finds one:
# lays this folder's registry entry, program folder and data folder out in DIR (made if missing),
# with DIR's real path written in, puts the built Tekla and Fusion stand-ins (assemblies and catalog) into
# its nt/bin/plugins, where the installed tools load them from, and prints the MONO_REGISTRY_PATH that
# makes Mono's HKLM read it. Usage (after dotnet build Apps.sln): setup.sh DIR
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
mkdir -p "$1"
root="$(cd "$1" && pwd)"
cp -r "$here/registry" "$here/TeklaStructures" "$root/"
mkdir -p "$root/ProgramData/Environments/default" "$root/TeklaStructures/2020/nt/bin/plugins"
cp "$here"/../Tekla.Structures/bin/Debug/net48/* "$here"/../Fusion/bin/Debug/net48/* "$root/TeklaStructures/2020/nt/bin/plugins/"
sed -i "s|@ROOT@|$root|" "$root/registry/LocalMachine/software/microsoft/windows/currentversion/uninstall/teklastructures2020/values.xml" \
    "$root/TeklaStructures/2020/nt/bin/TeklaStructures.ini"
echo "export MONO_REGISTRY_PATH=$root/registry"
