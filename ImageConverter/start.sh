#!/usr/bin/env bash
# Starts the updater (ConMasUpdater) under Xvfb from its build folder, which is the updater package it reads
# (version.xml, assemblyBinding.xml, mvc5add.xml, Server/) and where it writes ConMasUpdater.log and
# ConMasUpdaterResult.csv. The .NET Framework release it checks is written into Mono's registry first
# (kept in .data/registry, git-ignored). A window manager (evilwm, with the core font "fixed" that every X server has)
# runs in the Xvfb display: without one the form is never activated, and the automatic mode starts on activation.
# Usage: ImageConverter/start.sh [tenant]
# (no tenant: manual mode). Debian packages: xvfb, xauth, evilwm, fonts-ipafont-gothic.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
export MONO_IOMAP=all MONO_REGISTRY_PATH="$here/../.data/registry"
key="$MONO_REGISTRY_PATH/LocalMachine/software/microsoft/net framework setup/ndp/v4/full"
mkdir -p "$key"
echo '<values><value name="Release" type="int">528040</value></values>' > "$key/values.xml"
cd "$here/bin/Debug"
exec xvfb-run -a ${XVFB_ARGS:+-s "$XVFB_ARGS"} sh -c 'evilwm -fn fixed >/dev/null 2>&1 & exec mono ImageConverter.exe "$@"' sh "$@"
