#!/usr/bin/env bash
# 构建一次，再像用户那样运行程序：从标准输入输入端口号，用bash的/dev/udp发送数据报，检查输出。
cd "$(dirname "$0")"
dotnet build src/CS/UdpWatcher -o out -v q || exit 1
pass=0 fail=0
check() { # 名称 输出中应有的文本
  if [[ $(<out/log) == *"$2"* ]]; then pass=$((pass+1)); else fail=$((fail+1)); echo "失败：$1"; cat out/log; fi
}
watch() { # 输入 端口 消息...：等端口绑定后依次发送消息，等最后一条打印出来再结束程序
  printf '%s\n' "$1" | timeout 30 out/UdpWatcher > out/log 2>&1 &
  local pid=$! port=$2 m i
  for i in {1..100}; do ss -lun | grep -q ":$port " && break; sleep 0.1; done
  for m in "${@:3}"; do printf '%s\n' "$m" > /dev/udp/127.0.0.1/$port; done
  for i in {1..50}; do grep -qx "$m" out/log && break; sleep 0.1; done
  kill $pid; wait $pid
}
watch 7777 7777 hello 你好，世界
check 输入端口 $'开始侦听端口7777上的UDP消息。\nhello\n你好，世界'
watch '' 6666 默认端口
check 默认端口 $'端口号输入不正确，使用默认端口号6666！\n开始侦听端口6666上的UDP消息。\n默认端口'
echo 70000 | timeout 30 out/UdpWatcher > out/log 2>&1
check 无法绑定 ArgumentOutOfRangeException
echo "$pass passed, $fail failed"
((fail == 0))
