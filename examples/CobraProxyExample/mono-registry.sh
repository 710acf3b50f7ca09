#!/bin/sh
# Writes the registry values CobraCommonProxy reads into Mono's file registry (the folder MONO_REGISTRY_PATH names),
# for the README's try on Linux: HKCR APModuleManagerModule12.APModuleManager\CLSID -> HKCR CLSID\{...}\InprocServer32
# = <install>\Module\APModuleManagerModule.dll, as the host's setup registers them, and HKLM Software\cobra Language.
# Usage: mono-registry.sh REGISTRY-FOLDER INSTALL-FOLDER LANGUAGE   (INSTALL-FOLDER holds cobra.exe; LANGUAGE e.g. 1031)
set -e
store=$1
install=$(cd "$2" && pwd)
language=$3
clsid='{00000000-0000-0000-0000-000000000012}'

# Mono keeps each key as a folder with lower-case names and its values in values.xml.
value() {
    mkdir -p "$store/$1"
    printf '<values>\n<value name="%s"\ntype="string">%s</value>\n</values>\n' "$2" "$3" > "$store/$1/values.xml"
}
value ClassesRoot/apmodulemanagermodule12.apmodulemanager/clsid "" "$clsid"
value "ClassesRoot/clsid/$clsid/inprocserver32" "" "$install\\Module\\APModuleManagerModule.dll"
value LocalMachine/software/cobra Language "$language"
